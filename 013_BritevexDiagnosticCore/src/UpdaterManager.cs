using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Engine;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Britevex.Diagnostic.Core
{
    /// <summary>
    /// Busca y descarga las actualizaciones de los productos. Los avisos para el usuario se
    /// publican con OnDiagnoserSetMessage y se retiran con OnDiagnoserUpdateMessage.
    /// </summary>
    public class UpdaterManager
    {
        private static string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        private static string UpdatesPath = @"DescargasPelvefen\Actualizaciones";

        public event Action<string, DiagnoserImageTypeEnum, int> OnDiagnoserSetMessage;
        public event Action<int> OnDiagnoserUpdateMessage;

        /// <summary>
        /// Compara la versión instalada del producto con la última que publica el servicio.
        /// VersionActualizable queda vacía cuando no hay una versión más nueva.
        /// </summary>
        public UpdateResult SearchUpdates(string system)
        {
            var updateResult = new UpdateResult
            {
                Producto = system,
                gl_system = system,
                VersionLocal = InstallUtil.GetInstalledVersion(system),
                VersionActualizable = string.Empty
            };

            if (string.IsNullOrEmpty(updateResult.VersionLocal))
            {
                updateResult.Mensaje = $"El producto {system} no se encuentra instalado.";
                return updateResult;
            }

            var versionLast = GetLastVersion(system);
            if (Version.Parse(versionLast) > Version.Parse(updateResult.VersionLocal))
            {
                updateResult.EjecutaUpdate = true;
                updateResult.MostrarDialogo = true;
                updateResult.VersionActualizable = versionLast;
                updateResult.gl_versionUpdate = versionLast;
                updateResult.Mensaje = $"Existe una nueva versión {versionLast} de {system}.";
            }
            else
            {
                updateResult.Mensaje = $"El producto {system} se encuentra en su última versión {updateResult.VersionLocal}.";
            }

            return updateResult;
        }

        /// <summary>
        /// Descarga el instalador de Producto en VersionActualizable a la carpeta de actualizaciones;
        /// un instalador ya descargado no se descarga de nuevo.
        /// </summary>
        public void DownloadUpdates(UpdateResult updateResult)
        {
            var product = updateResult.Producto;
            var version = updateResult.VersionActualizable;
            var pathInstaller = InstallerPath(product, version);

            try
            {
                OnDiagnoserSetMessage?.Invoke($"Descargando la actualización {version} de {product}", DiagnoserImageTypeEnum.INFO, 0);
                BritevexUtil.DownloadInstaller(GetSystemVersionId(product, version, DiagnosticType.Update), pathInstaller);

                OnDiagnoserSetMessage?.Invoke($"La actualización {version} de {product} se descargó correctamente", DiagnoserImageTypeEnum.OK, 0);
                OnDiagnoserUpdateMessage?.Invoke(5000);
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_DOWNLOAD_PRODUCT, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                OnDiagnoserSetMessage?.Invoke($"Ocurrió un error al descargar la actualización {version} de {product}", DiagnoserImageTypeEnum.ERROR, 0);
                OnDiagnoserUpdateMessage?.Invoke(5000);
                throw;
            }
        }

        /// <summary>
        /// Última versión publicada del producto.
        /// </summary>
        public string GetLastVersion(string system)
        {
            return JsonConvert.DeserializeObject<string>(ServiceHelper.CallRestService(ConfigUtil.Get("GetLastVersion") + "/" + system, RestMethod.GET));
        }

        /// <summary>
        /// Identificador del servicio para la versión del producto, que también nombra el contenedor
        /// de sus archivos.
        /// </summary>
        public Guid GetSystemVersionId(string system, string version, DiagnosticType diagnosticType)
        {
            return JsonConvert.DeserializeObject<Guid>(ServiceHelper.CallRestService(ConfigUtil.Get("GetSystemVersionId") + system.ToLower() + "/" + version + "/" + diagnosticType.ToString(), RestMethod.GET));
        }

        /// <summary>
        /// La actualización procede cuando el producto no está en uso y su instalador ya se
        /// descargó.
        /// </summary>
        public (bool updateready, string message) IsAbleToUpdate(UpdateResult updateResult)
        {
            if (IsSystemInUse(updateResult.Producto))
            {
                return (false, $"El producto {updateResult.Producto} está en uso; ciérrelo para continuar con la actualización.");
            }

            if (!File.Exists(InstallerPath(updateResult.Producto, updateResult.VersionActualizable)))
            {
                return (false, $"La actualización {updateResult.VersionActualizable} de {updateResult.Producto} no se ha descargado.");
            }

            return (true, string.Empty);
        }

        /// <summary>
        /// Descomprime la actualización descargada en una carpeta temporal y regresa los instaladores
        /// que lista la línea base de la versión, en su orden.
        /// </summary>
        public (List<InstallerProduct> listaInstaladorObjectModel, string strTempPath) Update(UpdateResult updateResult)
        {
            var product = updateResult.Producto;
            var version = updateResult.VersionActualizable;
            var tempPath = Path.Combine(Path.GetTempPath(), "Actualizacion_" + product + "_" + version.Replace(".", "-"));

            if (Directory.Exists(tempPath))
            {
                Directory.Delete(tempPath, true);
            }
            ZipFile.ExtractToDirectory(InstallerPath(product, version), tempPath);

            var baseLine = (GetBaseLineResult)new BaseLineLocalManager().GetBaseLine(GetSystemVersionId(product, version, DiagnosticType.Update)).Data;

            return (baseLine.InstallerProduct, tempPath);
        }

        /// <summary>
        /// Ejecuta un instalador de la actualización y regresa la carpeta temporal donde quedó. Una
        /// actualización de SQL Server actualiza la instancia dada.
        /// </summary>
        public string InstallIndividualUpdate(InstallerProductExtend installerProduct, string tempPath, string sqlInstance, string sqlPassword, bool isSQLUpdate, string system, string version, string installationType, string installServiceSupportProcess, string synkWithWOpen, int userId)
        {
            var arguments = isSQLUpdate ? "/Q /ACTION=Upgrade /IACCEPTSQLSERVERLICENSETERMS /INSTANCENAME=" + sqlInstance : installerProduct.Params ?? string.Empty;

            OnDiagnoserSetMessage?.Invoke($"Instalando {installerProduct.ProductName} de la actualización {version} de {system}", DiagnoserImageTypeEnum.INFO, userId);
            if (!BritevexUtil.InstallProduct(Path.Combine(tempPath, installerProduct.InstallerName), arguments))
            {
                OnDiagnoserSetMessage?.Invoke($"No se pudo instalar {installerProduct.ProductName}", DiagnoserImageTypeEnum.ERROR, userId);
                throw new Exception($"No se pudo instalar {installerProduct.ProductName} de la actualización {version} de {system}.");
            }
            OnDiagnoserUpdateMessage?.Invoke(5000);

            return tempPath;
        }

        /// <summary>
        /// Configura el servidor cuando se pide y borra la carpeta temporal de los instaladores.
        /// </summary>
        public void CompleteInstallation(CompleteInstallationParam param)
        {
            if (param.ConfigureServer)
            {
                IDiagnoser diagnoser = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(param.System);
                BritevexUtil.ConfigurarServidor(diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()), param.InstallationPath, string.Empty);
            }

            if (Directory.Exists(param.InstallationPath))
            {
                Directory.Delete(param.InstallationPath, true);
            }
        }

        /// <summary>
        /// Comprueba que quedó instalada la versión, la diagnostica y repara lo que no quedó bien
        /// (con los archivos de la versión del tipo de diagnóstico dado, si faltan archivos) y, en
        /// el servidor de Contabilidad o Bancos, reinicia SQL Server y el servidor de la aplicación.
        /// El resultado queda en el Mensaje de updateResult.
        /// </summary>
        public void DiagnoseAndRepairAfterUpdate(string system, string version, string installationType, string diagnosticType, UpdateResult updateResult)
        {
            var installedVersion = InstallUtil.GetInstalledVersion(system);

            if (installedVersion == null || !installedVersion.StartsWith(version))
            {
                throw new Exception($"La versión instalada de {system} ({installedVersion}) no es la {version} de la actualización.");
            }

            var diagnosis = new Diagnostic.DiagnosticManager().GetJsonAdapter(system, version, installationType, true);
            if (diagnosis.BaseLineDetails.FileSystem.Count > 0)
            {
                var type = (DiagnosticType)Enum.Parse(typeof(DiagnosticType), diagnosticType);
                new BaseLineLocalManager().DownloadLocalUpdates(GetSystemVersionId(system, version, type), system, version, type);
            }
            new Engine().ExecuteScript(diagnosis.BaseLineDetails, BaseLineLocalManager.RepairFolder(system, version), system);
            updateResult.Mensaje = $"Se diagnosticó y reparó {system} {version} después de la actualización.";

            if ((system == "Contabilidad" || system == "Bancos") && installationType != BritevexUtil.InstallationType.Terminal.ToString())
            {
                BritevexUtil.RestartServerBriteVexDependencies(BritevexUtil.GetCompacServerPropertiesFilePath());
            }
        }

        /// <summary>
        /// El producto está en uso cuando corre alguno de los ejecutables de su carpeta.
        /// </summary>
        public bool IsSystemInUse(string system)
        {
            var basePath = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(system).GetProductBasePath(false);

            return Directory.Exists(basePath) && Directory.GetFiles(basePath, "*.exe").Any(x => ProcessUtil.ProcessExist(Path.GetFileNameWithoutExtension(x)));
        }

        public bool IsServerInstallation(string system)
        {
            IDiagnoser diagnoser = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(system);

            return diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()) == BritevexUtil.InstallationType.Servidor;
        }

        /// <summary>
        /// Paquete cti_{sistema}_{versión}.zip de la versión en la carpeta de actualizaciones.
        /// </summary>
        internal static string InstallerPath(string product, string version)
        {
            return Path.Combine(prog, UpdatesPath, product, version.Replace(".", "-"), "cti_" + product.ToLowerInvariant() + "_" + version.Replace(".", "") + ".zip");
        }
    }
}
