using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Britevex.Diagnostic.Core
{
    /// <summary>
    /// Descargas e instalaciones que encadena LinkSystems y el servicio de actualizaciones
    /// automáticas.
    /// </summary>
    public partial class BaseLineLocalManager
    {
        /// <summary>
        /// Descarga del servicio a la carpeta de actualizaciones los paquetes que faltan: el del
        /// producto en la versión dada y, salvo para ComercialStartPro y FacturaElectronica, los de
        /// Componentes y SDK en su última versión. La descarga corre en este proceso hasta terminar.
        /// </summary>
        public void DownloadProductInstaller(string product, string version, string installType, bool silent)
        {
            UpdaterManager updaterManager = new UpdaterManager();
            List<(string system, string version)> packages = new List<(string, string)> { (product, version) };

            if (!new[] { "comercialstartpro", "facturaelectronica" }.Contains(product.ToLowerInvariant()))
            {
                packages.AddRange(new[] { "Componentes", "SDK" }.Select(x => (x, updaterManager.GetLastVersion(x))));
            }

            foreach (var package in packages.Where(x => !IsDownloadedInstaller(x.system, x.version)))
            {
                updaterManager.DownloadUpdates(new UpdateResult { Producto = package.system, VersionActualizable = package.version });
            }
        }

        /// <summary>
        /// El instalador descargado está bloqueado mientras otro proceso lo escribe.
        /// </summary>
        public bool IsFileLocked(string product, string version)
        {
            string pathInstaller = UpdaterManager.InstallerPath(product, version);

            if (!File.Exists(pathInstaller))
            {
                return false;
            }

            try
            {
                using (File.Open(pathInstaller, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Versión de pelvefen (la de estos componentes) contra la última que publica el servicio.
        /// </summary>
        public (bool, string) ExistsPelvefenNewVersion()
        {
            string lastVersion = new UpdaterManager().GetLastVersion("Pelvefen");

            return (Version.Parse(lastVersion) > typeof(BaseLineLocalManager).Assembly.GetName().Version, lastVersion);
        }

        /// <summary>
        /// SQL Server no se instala mientras Windows tiene pendiente un reinicio.
        /// </summary>
        public (bool, string) IsRestarted_SetRestart(string product)
        {
            string pendingOperations = new RegistryUtil().Read(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Session Manager", "PendingFileRenameOperations");

            if (pendingOperations != null)
            {
                return (false, $"Es necesario reiniciar el equipo antes de instalar {product}.");
            }

            return (true, string.Empty);
        }

        /// <summary>
        /// Nueva versión del producto según la búsqueda de actualizaciones del servicio.
        /// </summary>
        public BritevexUtil.UpdateResult IsUpdateAvailable(string product)
        {
            UpdateResult updateResult = new UpdaterManager().SearchUpdates(product);

            return new BritevexUtil.UpdateResult { ExisteNuevaVersion = updateResult.EjecutaUpdate, VersionNueva = updateResult.VersionActualizable };
        }
    }
}
