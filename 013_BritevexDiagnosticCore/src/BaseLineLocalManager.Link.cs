using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.Win32;
using System;
using System.IO;

namespace Britevex.Diagnostic.Core
{
    /// <summary>
    /// Descargas e instalaciones que encadena LinkSystems y el servicio de actualizaciones
    /// automáticas.
    /// </summary>
    public partial class BaseLineLocalManager
    {
        private static string linkProg = Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);

        /// <summary>
        /// Descarga del servicio el instalador del producto en la versión dada a la carpeta de
        /// actualizaciones; la descarga corre en este proceso hasta terminar.
        /// </summary>
        public void DownloadProductInstaller(string product, string version, string installType, bool silent)
        {
            new UpdaterManager().DownloadUpdates(new UpdateResult { Producto = product, VersionActualizable = version });
        }

        /// <summary>
        /// El instalador descargado está bloqueado mientras otro proceso lo escribe.
        /// </summary>
        public bool IsFileLocked(string product, string version)
        {
            string pathInstaller = Path.Combine(linkProg, @"DescargasPelvefen\Actualizaciones", product, version.Replace(".", "-"), "cti_" + product.ToLowerInvariant() + "_" + version.Replace(".", "") + ".zip");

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
