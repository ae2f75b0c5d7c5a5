using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static Britevex.Diagnostic.Schema.Params_Results.GetFullDataSystemResult;
using static Britevex.Diagnostic.Schema.Params_Results.GetSystemListResult;

namespace Britevex.Diagnostic.Core
{
    /// <summary>
    /// Datos locales de los productos instalados y del usuario final del equipo.
    /// </summary>
    public partial class BaseLineLocalManager
    {
        /// <summary>
        /// Productos de SystemList con versión instalada. Una cuarta parte de la versión distinta
        /// de cero es su service pack: "12.1.2.3" da Version "12.1.2" y SpString "SP3".
        /// </summary>
        public GetFullDataSystemResult FullDataProductsInstalled()
        {
            GetFullDataSystemResult result = new GetFullDataSystemResult();
            List<SystemResult> systemList = JsonConvert.DeserializeObject<List<SystemResult>>(JsonConvert.SerializeObject(ConfigUtil.GetObject("SystemList")));

            foreach (SystemResult product in systemList.Where(x => x.IsProduct))
            {
                string version = InstallUtil.GetInstalledVersion(product.Description);

                if (string.IsNullOrEmpty(version))
                {
                    continue;
                }

                string[] parts = version.Split('.');
                bool servicePack = parts.Length > 3 && parts[3] != "0";

                result.SystemListResult.Add(new FullDataSystemResult()
                {
                    Name = product.Description,
                    Version = string.Join(".", parts.Take(3)),
                    SpVersion = servicePack ? version : null,
                    SpString = servicePack ? "SP" + parts[3] : null
                });
            }

            return result;
        }

        /// <summary>
        /// Nombre de la instancia SQL del producto, sin el equipo.
        /// </summary>
        public GetSQLInstanceResult GetProductSQLInstance(string system)
        {
            IDiagnoser diagnoser = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(system);
            string instance;

            if (system == "Nominas")
            {
                instance = BritevexUtil.GetSQLInfoNominas(diagnoser.GetProductBasePath(false), "Servidor");
            }
            else if (system == "ComercialStartPro")
            {
                instance = diagnoser.DBDataStartPro().InstanceName;
            }
            else
            {
                instance = BritevexUtil.GetSqlInstance();
            }

            instance = instance.Substring(instance.IndexOf("\\") + 1);

            return new GetSQLInstanceResult()
            {
                IsInstalled = instance != string.Empty,
                SQLInstance = instance
            };
        }

        public GetInstallationPathsResult GetProductInstallationPaths(string system)
        {
            IDiagnoser diagnoser = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(system);
            string programFilesPath = diagnoser.GetProductBasePath(false);

            return new GetInstallationPathsResult()
            {
                IsInstalled = programFilesPath != null,
                ProgramFilesPath = programFilesPath,
                EmpresasPath = BritevexUtil.GetEmpresasPath()
            };
        }

        /// <summary>
        /// Tamaño en MB de todas las bases de datos de la instancia. Sin isADD la conexión es la
        /// del producto (instancia y usuario de su configuración, en este equipo).
        /// </summary>
        public string CheckSQLSizeInMB(string ipServer, string instance, string user, string password, string system, bool isADD, string installationType, bool omitUrlDecode)
        {
            if (!isADD)
            {
                ipServer = "localhost";
                instance = GetProductSQLInstance(system).SQLInstance;
                user = BritevexUtil.GetSqlUser();
                password = BritevexUtil.GetSqlPassword();
            }

            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder()
            {
                DataSource = ipServer + "\\" + instance,
                InitialCatalog = "master",
                UserID = user,
                Password = password,
                ConnectTimeout = 10,
                TrustServerCertificate = true
            };

            using (SqlConnection connection = new SqlConnection(connectionString.ConnectionString))
            using (SqlCommand command = new SqlCommand("SELECT SUM(CAST(size AS BIGINT)) * 8 / 1024 FROM sys.master_files", connection))
            {
                connection.Open();
                return command.ExecuteScalar() + " MB";
            }
        }

        /// <summary>
        /// Versión instalada y actualizable de cada producto instalado, para el actualizador.
        /// </summary>
        public List<UpdateResult> GetProductVersions()
        {
            List<UpdateResult> result = new List<UpdateResult>();
            UpdaterManager updaterManager = new UpdaterManager();

            foreach (FullDataSystemResult product in FullDataProductsInstalled().SystemListResult)
            {
                IDiagnoser diagnoser = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(product.Name);
                UpdateResult updateResult = updaterManager.SearchUpdates(product.Name);

                updateResult.TipoInstalacion = diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString();
                updateResult.gl_installationType = updateResult.TipoInstalacion;
                updateResult.gl_versionUpdate = updateResult.VersionActualizable;
                updateResult.gl_diagnosticType = DiagnosticType.Update.ToString();
                result.Add(updateResult);
            }

            return result;
        }

        /// <summary>
        /// Datos del usuario final registrados en el servicio para el equipo.
        /// </summary>
        public GetUserData GetEndUserDatas(string computerId)
        {
            return JsonConvert.DeserializeObject<GetUserData>(ServiceHelper.CallRestService(ConfigUtil.Get("GetEndUserDatas") + computerId, RestMethod.GET));
        }

        public GetUserData GetEndUserDatasWithEmail(string email, string id)
        {
            return JsonConvert.DeserializeObject<GetUserData>(ServiceHelper.CallRestService(ConfigUtil.Get("GetEndUserDatasWithEmail") + "?email=" + Uri.EscapeDataString(email ?? "") + "&id=" + Uri.EscapeDataString(id ?? ""), RestMethod.GET));
        }

        /// <summary>
        /// Escribe en path un CSV con los datos del usuario final del equipo.
        /// </summary>
        public bool GetEndUser_Export(string path)
        {
            GetUserData data = GetEndUserDatas(ComputerUtil.GetComputerID());
            string[] values = { data.ID, data.ComputerID, data.Nombre, data.RFC, data.Correo, data.Telefono, data.CP, data.Estado, data.Municipio };

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, new[]
            {
                "ID,ComputerID,Nombre,RFC,Correo,Telefono,CP,Estado,Municipio",
                string.Join(",", values.Select(x => "\"" + (x ?? "").Replace("\"", "\"\"") + "\""))
            });

            return true;
        }

        /// <summary>
        /// Solo se exportan los datos de un equipo que ya los tiene registrados.
        /// </summary>
        public bool GetFinalValidationExport()
        {
            return !string.IsNullOrEmpty(GetEndUserDatas(ComputerUtil.GetComputerID())?.ID);
        }

        public async Task<LocationResult> GetCPDatas(string cp)
        {
            Response<string> response = await ServiceHelper.CallServiceAdvancedAsync(new RequestParams()
            {
                method = RequestMethods.GET,
                contentType = "application/json",
                url = ConfigUtil.Get("GetCPDatas") + cp
            });

            if (!response.success)
            {
                throw new Exception(response.messages.FirstOrDefault()?.message);
            }

            return JsonConvert.DeserializeObject<LocationResult>(response.data);
        }
    }
}
