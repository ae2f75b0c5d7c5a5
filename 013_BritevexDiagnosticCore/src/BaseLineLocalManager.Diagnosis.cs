using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.SQL;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Core.Diagnostic;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Storage.Repository;
using Britevex.Diagnostic.Tracking;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Britevex.Diagnostic.Core
{
    /// <summary>
    /// Línea base de una versión en el almacén local y los archivos de su reparación.
    /// </summary>
    public partial class BaseLineLocalManager
    {
        /// <summary>
        /// Data es la GetBaseLineResult de la versión; se descarga del servicio la primera vez.
        /// </summary>
        public GetDataMessageResult GetBaseLine(Guid systemVersionId)
        {
            DiagnosticNoProductManager diagnosticNoProductManager = new DiagnosticNoProductManager();
            diagnosticNoProductManager.Store(systemVersionId);

            return new GetDataMessageResult { Data = diagnosticNoProductManager.GetLocal(systemVersionId) };
        }

        /// <summary>
        /// Carpeta de la versión en las actualizaciones, donde la reparación toma los archivos.
        /// </summary>
        internal static string RepairFolder(string system, string version)
        {
            return Path.Combine(prog, "DescargasPelvefen", "Actualizaciones", system, version.Replace(".", "-"));
        }

        /// <summary>
        /// Descarga a la carpeta de reparación cada archivo de la línea base de la versión, del
        /// contenedor de la versión en el servicio.
        /// </summary>
        public void DownloadLocalUpdates(Guid systemVersionId, string system, string version, DiagnosticType diagnosticType)
        {
            GetBaseLineResult baseLine = (GetBaseLineResult)GetBaseLine(systemVersionId).Data;

            foreach (var file in baseLine.BaseLineList.SelectMany(x => x.BaseLineDetails.FileSystem))
            {
                BritevexUtil.DownloadInstaller(systemVersionId, Path.Combine(RepairFolder(system, version), file.Name));
            }
        }

        /// <summary>
        /// Todos los archivos de la línea base de la versión están en la carpeta de reparación.
        /// </summary>
        public bool IsDownloadedRepairFolder(string system, string version)
        {
            GetBaseLineResult baseLine = (GetBaseLineResult)GetBaseLine(GetSystemVersionId(system, version, DiagnosticType.Install)).Data;

            return baseLine.BaseLineList.SelectMany(x => x.BaseLineDetails.FileSystem).All(x => File.Exists(Path.Combine(RepairFolder(system, version), x.Name)));
        }

        /// <summary>
        /// Hace falta internet mientras la línea base de la versión no esté guardada o falten en
        /// el equipo los archivos del proceso: el instalador en una actualización, los de la
        /// reparación en otro caso. param (el tipo de instalación) no cambia el resultado.
        /// </summary>
        public bool InternetIsNecessary(string system, string version, string diagnosticType, string param)
        {
            DiagnosticType type = (DiagnosticType)Enum.Parse(typeof(DiagnosticType), diagnosticType);
            Guid systemVersionId = GetSystemVersionId(system, version, type);

            using (SystemVersionLocalRepository systemVersionRepository = new SystemVersionLocalRepository())
            {
                if (systemVersionRepository.Get(systemVersionId) == null)
                {
                    return true;
                }
            }

            return !(type == DiagnosticType.Update ? IsDownloadedInstaller(system, version) : IsDownloadedRepairFolder(system, version));
        }

        /// <summary>
        /// La instancia SQL del producto es de una versión de SQL Server que admite la versión a
        /// la que se actualiza.
        /// </summary>
        public bool ValidSQLVersionOnUpdateProduct(string diagnosticType, string system, string version)
        {
            GetBaseLine(GetSystemVersionId(system, version, (DiagnosticType)Enum.Parse(typeof(DiagnosticType), diagnosticType)));
            string installed = SQLUtil.GetSQLReadableVersion(GetProductSQLInstance(system).SQLInstance);

            return SqlVersions(system, version).Any(x => x.Name == installed);
        }

        /// <summary>
        /// Versiones de SQL Server Management Studio que el servicio da por compatibles con este
        /// sistema operativo y con alguna instancia de SQL Server instalada; Code es su instalador.
        /// </summary>
        public List<GetBaseLineExternalProgramResult> ValidSQLMSVersionOnDownloadProduct()
        {
            GetBaseLineExternalProgramJsonResult program = JsonConvert.DeserializeObject<GetBaseLineExternalProgramJsonResult>(ServiceHelper.CallRestService(ConfigUtil.Get("GetBaseLineExternalProgram") + "SSMS", RestMethod.GET));
            string windowsVersion = InstallUtilLite.GetWindowsVersion();
            GetBaseLineExternalProgramOpSystemJsonResult operatingSystem = program.OperatingSystem.FirstOrDefault(x => windowsVersion.Contains(x.Name));

            if (operatingSystem == null)
            {
                return new List<GetBaseLineExternalProgramResult>();
            }

            List<string> installed = SQLUtil.GetSqlInstanceList().Select(SQLUtil.GetSQLReadableVersion).ToList();

            return operatingSystem.CompatibleManagementStudioVersionList
                .Where(x => x.CompatibleSQLList.Any(s => installed.Contains(s.Name)))
                .Select(x => new GetBaseLineExternalProgramResult { Name = x.Name, Code = x.InstallerName })
                .ToList();
        }
    }
}
