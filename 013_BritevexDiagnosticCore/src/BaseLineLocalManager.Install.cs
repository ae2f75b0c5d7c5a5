using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Common.SQL;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Storage.Repository;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.Data.SqlClient;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using static Britevex.Diagnostic.Schema.Params_Results.GetDownloadMode;
using static Britevex.Diagnostic.Schema.Params_Results.GetFullDataSystemResult;

namespace Britevex.Diagnostic.Core
{
    /// <summary>
    /// Revisiones de SQL Server, prerrequisitos, descargas e instalación de productos, datos del
    /// equipo y configuración de descargas que piden las API del diagnosticador.
    /// </summary>
    public partial class BaseLineLocalManager
    {
        private static string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        private static readonly string DownloadModeFile = Path.Combine(prog, "pelvefen", "downloadMode.json");

        #region SQL Server

        /// <summary>
        /// Política de contraseñas de SQL Server: ocho caracteres o más y al menos tres de
        /// mayúsculas, minúsculas, dígitos y símbolos.
        /// </summary>
        public bool CheckSQLValidPassword(string password)
        {
            password = password ?? string.Empty;
            int categories = new Func<char, bool>[] { char.IsUpper, char.IsLower, char.IsDigit, x => !char.IsLetterOrDigit(x) }.Count(x => password.Any(x));
            PasswordScore score = password.Length == 0 ? PasswordScore.Blank : (PasswordScore)Math.Min(categories + (password.Length >= 8 ? 1 : 0), (int)PasswordScore.VeryStrong);

            return password.Length >= 8 && score >= PasswordScore.Strong;
        }

        /// <summary>
        /// La contraseña va entre comillas en la línea de comandos del instalador de SQL y en la
        /// cadena de conexión; comillas, punto y coma y espacios la romperían.
        /// </summary>
        public bool ValidCharacterInPassword(string password)
        {
            return !string.IsNullOrEmpty(password) && !password.Any(x => x == '"' || x == '\'' || x == ';' || char.IsWhiteSpace(x));
        }

        public bool CheckSQLInstanceExist(string instance)
        {
            return SQLUtil.GetSqlInstanceList().Any(x => string.Equals(x, instance, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// "exist" si ya hay una instancia con ese nombre, "notexist" si el nombre sirve para una
        /// nueva, o la clave de Resource con la regla que no cumple.
        /// </summary>
        public string CheckSQLInstanceIsValid(string instance)
        {
            if (CheckSQLInstanceExist(instance))
            {
                return "exist";
            }

            bool validName = !string.IsNullOrEmpty(instance) && instance.Length <= 16 && (char.IsLetter(instance[0]) || instance[0] == '_')
                && instance.All(x => char.IsLetterOrDigit(x) || x == '_' || x == '$')
                && !new[] { "default", "mssqlserver" }.Contains(instance.ToLowerInvariant());

            return validName ? "notexist" : "msgSQLInstanceNameRule";
        }

        /// <summary>
        /// Falso cuando no se puede abrir la base master con los datos dados.
        /// </summary>
        public bool CheckSQLConnection(string ipServer, string instance, string user, string password, string system, bool data, string installationType, bool omitUrlDecode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(ConnectionString(ipServer, instance, user, password)))
                {
                    connection.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return false;
            }
        }

        /// <summary>
        /// Vacío cuando la base de datos del producto (ComercialStartPro) responde con sus datos de
        /// conexión; si no, el error, también cuando no se pueden leer esos datos.
        /// </summary>
        public string CheckAccessSQLDBComercialSP(string system)
        {
            try
            {
                GetBDDataParam bdData = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(system).DBDataStartPro();
                using (SqlConnection connection = new SqlConnection(ConnectionString("localhost", bdData.InstanceName, bdData.User, bdData.Password)))
                {
                    connection.Open();
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// La base de datos de ComercialStartPro responde en el servidor ip.
        /// </summary>
        public bool DataBaseAccessExists(string ip)
        {
            GetBDDataParam bdData = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser("ComercialStartPro").DBDataStartPro();
            return CheckSQLConnection(ip, bdData.InstanceName, bdData.User, bdData.Password, "ComercialStartPro", false, string.Empty, true);
        }

        /// <summary>
        /// Data es la ruta del archivo de la base GeneralesSQL en la instancia local, o vacía si la
        /// instancia no la tiene.
        /// </summary>
        public GetDataMessageResult IfGeneralesSQLExist(string instance)
        {
            return DataMessage(() =>
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConnectionString("localhost", instance, null, null)) { IntegratedSecurity = true };
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                using (SqlCommand command = new SqlCommand("SELECT physical_name FROM sys.master_files WHERE database_id = DB_ID(@name) AND type = 0", connection))
                {
                    command.Parameters.AddWithValue("@name", "GeneralesSQL");
                    connection.Open();
                    return command.ExecuteScalar() as string ?? string.Empty;
                }
            });
        }

        /// <summary>
        /// 0: Windows tiene el español como idioma de la interfaz; 1: el idioma está instalado y
        /// hace falta cerrar sesión para usarlo; 2: no está instalado.
        /// </summary>
        public GetDataMessageResult CanInstallSqlInIspanish()
        {
            return DataMessage(() =>
            {
                if (CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "es")
                {
                    return 0;
                }
                using (RegistryKey languages = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\MUI\UILanguages"))
                {
                    return languages.GetSubKeyNames().Any(x => x.StartsWith("es-")) ? 1 : 2;
                }
            });
        }

        /// <summary>
        /// Versiones de SQL Server compatibles con la versión del sistema, de su línea base en la
        /// base local, que se descarga del servicio si aún no está.
        /// </summary>
        public List<SqlVersion> SqlVersions(string system, string version)
        {
            Guid systemVersionId = GetSystemVersionId(system, version, DiagnosticType.Update);
            new Diagnostic.DiagnosticNoProductManager().Store(systemVersionId);
            List<Guid> components = new SystemComponentLocalRepository().Where(x => x.SystemVersionId == systemVersionId).Select(x => x.ID).ToList();
            List<Guid> baseLines = new BaseLineLocalRepository().Where(x => components.Contains(x.SystemComponentId)).Select(x => x.ID).ToList();
            List<Guid> operatingSystems = new OperatingSystemLocalRepository().Where(x => baseLines.Contains(x.BaseLineId)).Select(x => x.ID).ToList();

            return new SqlVersionLocalRepository().Where(x => operatingSystems.Contains(x.OperatingSystemId)).GroupBy(x => x.Name).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// Instalador de la versión de SQL Server en el idioma dado. El InstallerName de la versión en
        /// la base local lleva su idioma tras el último "_" ("SQLEXPR2019_X64_ESN.EXE"); el de otro
        /// idioma solo cambia esa parte ("ENU" da "SQLEXPR2019_X64_ENU.EXE"). sqlVersion es el nombre
        /// como lo lista SQLVersions: el de la recomendada lleva su leyenda después.
        /// </summary>
        public string SqlInstallerName(string sqlVersion, string language)
        {
            string installerName = new SqlVersionLocalRepository().Where(x => sqlVersion == x.Name || sqlVersion.StartsWith(x.Name + " ")).OrderByDescending(x => x.Name.Length).First().InstallerName;
            string name = Path.GetFileNameWithoutExtension(installerName);
            return name.Substring(0, name.LastIndexOf('_') + 1) + language + Path.GetExtension(installerName);
        }

        public bool SSMSIsInstalled()
        {
            return InstallUtil.GetInstalledApps().Any(x => x.ApplicationName.Contains("SQL Server Management Studio"));
        }

        /// <summary>
        /// Ejecuta el instalador de SSMS sin interfaz.
        /// </summary>
        public InstallSSMSResultType InstallSSMS(string installerPath)
        {
            if (!File.Exists(installerPath))
            {
                return InstallSSMSResultType.InstallError;
            }

            using (Process process = Process.Start(new ProcessStartInfo(installerPath, "/install /quiet /norestart") { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode == 0 ? InstallSSMSResultType.SSMS_Installed
                    : process.ExitCode == 3010 ? InstallSSMSResultType.SSMS_RequireRestart
                    : InstallSSMSResultType.SSMS_ThereWasAnError;
            }
        }

        private static string ConnectionString(string ipServer, string instance, string user, string password)
        {
            string server = string.IsNullOrEmpty(ipServer) ? "localhost" : ipServer;
            return new SqlConnectionStringBuilder
            {
                DataSource = string.IsNullOrEmpty(instance) || instance.ToUpperInvariant() == "MSSQLSERVER" ? server : server + "\\" + instance,
                InitialCatalog = "master",
                UserID = user ?? string.Empty,
                Password = password ?? string.Empty,
                ConnectTimeout = 10,
                TrustServerCertificate = true
            }.ConnectionString;
        }

        #endregion

        #region Productos y descargas

        public Guid GetSystemVersionId(string system, string version, DiagnosticType diagnosticType)
        {
            return new UpdaterManager().GetSystemVersionId(system, version, diagnosticType);
        }

        /// <summary>
        /// El paquete del producto en esa versión está en la carpeta de actualizaciones.
        /// </summary>
        public bool IsDownloadedInstaller(string system, string version)
        {
            return File.Exists(UpdaterManager.InstallerPath(system, version));
        }

        /// <summary>
        /// Las descargas en segundo plano las hace el proceso PelvefenDownloader.
        /// </summary>
        public bool IsDownloading()
        {
            return ProcessUtil.ProcessExist("PelvefenDownloader");
        }

        /// <summary>
        /// Avance de la barra de descarga: sube de diez en diez sin llegar a 100 mientras se
        /// descarga, y 100 cuando ya no hay descarga.
        /// </summary>
        public int GetDownloadPercentage(int valorOriginal)
        {
            return IsDownloading() ? Math.Min(valorOriginal + 10, 99) : 100;
        }

        /// <summary>
        /// Restaura la llave de BriteVex en el registro antes de descargar los instaladores.
        /// </summary>
        public void RestartRegistryUpdate()
        {
            Registry.LocalMachine.CreateSubKey(BritevexUtil.GetBritevexRegistryPath()).Dispose();
        }

        /// <summary>
        /// Modo de descarga de cada producto de SystemList ("manual" si no se ha guardado otro) e
        /// Installed 1 si está instalado en el equipo.
        /// </summary>
        public List<DownloadData> DownloadMode()
        {
            List<DownloadData> saved = File.Exists(DownloadModeFile) ? JsonConvert.DeserializeObject<List<DownloadData>>(File.ReadAllText(DownloadModeFile)) : new List<DownloadData>();
            List<GetSystemListResult.SystemResult> systems = JsonConvert.DeserializeObject<List<GetSystemListResult.SystemResult>>(JsonConvert.SerializeObject(ConfigUtil.GetObject("SystemList")));

            return systems.Where(x => x.IsProduct).Select(x => new DownloadData
            {
                Product = x.Description,
                Installed = string.IsNullOrEmpty(InstallUtil.GetInstalledVersion(x.Description)) ? 0 : 1,
                DownloadMode = saved.FirstOrDefault(y => y.Product == x.Description)?.DownloadMode ?? "manual"
            }).ToList();
        }

        public bool SaveDonwloadSettings(DownloadData downloadData)
        {
            List<DownloadData> saved = File.Exists(DownloadModeFile) ? JsonConvert.DeserializeObject<List<DownloadData>>(File.ReadAllText(DownloadModeFile)) : new List<DownloadData>();
            saved.RemoveAll(x => x.Product == downloadData.Product);
            saved.Add(downloadData);
            Directory.CreateDirectory(Path.GetDirectoryName(DownloadModeFile));
            File.WriteAllText(DownloadModeFile, JsonConvert.SerializeObject(saved));
            return true;
        }

        /// <summary>
        /// Data es verdadero cuando se puede instalar Componentes: no está instalado o su versión es
        /// anterior a la última publicada.
        /// </summary>
        public GetDataMessageResult IsInstalledComponentOlderVersion(string system, string version, string installType)
        {
            return DataMessage(() => IsOlderThanLast(InstallUtil.GetInstalledVersion("ADD"), "Componentes"));
        }

        public GetDataMessageResult IsInstalledHEAddOlderVersion(string system, string version, string installType)
        {
            return DataMessage(() => IsOlderThanLast(BritevexUtil.GetHojaElectronicaVersion(), "HojaElectronica"));
        }

        /// <summary>
        /// Data es verdadero cuando el SDK instalado no es el de la última versión publicada.
        /// </summary>
        public GetDataMessageResult IsInstalledSDKInvalidVersion(string system)
        {
            return DataMessage(() =>
            {
                string installed = InstallUtil.GetInstalledVersion("SDK");
                return string.IsNullOrEmpty(installed) || Version.Parse(installed) != Version.Parse(new UpdaterManager().GetLastVersion("SDK"));
            });
        }

        /// <summary>
        /// Un service pack (cuarta parte de la versión) se instala sobre su misma versión; el
        /// instalado es el último publicado que la comparte.
        /// </summary>
        public (bool, FullDataSystemResult) IsServicePackInstallable(string product)
        {
            FullDataSystemResult installed = FullDataProductsInstalled().SystemListResult.FirstOrDefault(x => x.Name == product);
            if (installed == null)
            {
                return (false, new FullDataSystemResult { Name = product });
            }

            var available = IsServicePackInstallableInNotInstalledVersion(product, installed.Version);
            bool newer = available.Item1 && (installed.SpVersion == null || Version.Parse(available.Item2.SpVersion) > Version.Parse(installed.SpVersion));

            return (newer, newer ? available.Item2 : installed);
        }

        /// <summary>
        /// Último service pack publicado (GetAllVersion) de la versión de tres partes dada.
        /// </summary>
        public (bool, FullDataSystemResult) IsServicePackInstallableInNotInstalledVersion(string product, string version)
        {
            List<SystemVersionResult> versions = JsonConvert.DeserializeObject<List<SystemVersionResult>>(ServiceHelper.CallRestService(ConfigUtil.Get("GetAllVersion"), RestMethod.GET));
            Version servicePack = versions.Where(x => x.Name == product && x.Version.Split('.').Length == 4 && x.Version.StartsWith(version + "."))
                .Select(x => Version.Parse(x.Version)).OrderByDescending(x => x).FirstOrDefault();

            return (servicePack != null, new FullDataSystemResult
            {
                Name = product,
                Version = version,
                SpVersion = servicePack?.ToString(),
                SpString = servicePack == null ? null : "SP" + servicePack.Revision
            });
        }

        private static bool IsOlderThanLast(string installed, string system)
        {
            return string.IsNullOrEmpty(installed) || Version.Parse(installed) < Version.Parse(new UpdaterManager().GetLastVersion(system));
        }

        #endregion

        #region Datos del equipo y del producto

        /// <summary>
        /// La versión instalada del sistema cuando coincide con la dada; vacío si no.
        /// </summary>
        public string SystemIsInstalled(string system, string version)
        {
            string installed = InstallUtil.GetInstalledVersion(system);
            return !string.IsNullOrEmpty(installed) && installed.StartsWith(version) ? installed : string.Empty;
        }

        /// <summary>
        /// Tipo de instalación (Servidor, Terminal...) del primer producto instalado; vacío sin
        /// productos.
        /// </summary>
        public string ValidateInstallationType()
        {
            FullDataSystemResult product = FullDataProductsInstalled().SystemListResult.FirstOrDefault();
            if (product == null)
            {
                return string.Empty;
            }
            IDiagnoser diagnoser = new DiagnoserFactory.DiagnoserFactory().GetDiagnoser(product.Name);
            return diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString();
        }

        public GetBriteVexServerResult BriteVexServerIsInstalled(string system)
        {
            string propertiesFile = BritevexUtil.GetBritevexServerPropertiesFilePath();
            bool installed = File.Exists(propertiesFile);

            return new GetBriteVexServerResult
            {
                IsInstalled = installed,
                InstalledAsService = installed && BritevexUtil.IsServerBritevexInstalledAsService(propertiesFile)
            };
        }

        public string PathProgramFilesVelrilor()
        {
            return Path.Combine(prog, "Velrilor");
        }

        public bool ValidaIP(string ip)
        {
            return NetworkUtil.ValidaIP(ip);
        }

        public bool CheckIpResponse(string ip)
        {
            return NetworkUtil.Ping(ip);
        }

        /// <summary>
        /// Algún servicio de Windows está arrancando, deteniéndose, pausándose o reanudándose.
        /// </summary>
        public bool OneServiceHasStatusPending()
        {
            return ServiceController.GetServices().Any(x => x.Status == ServiceControllerStatus.StartPending || x.Status == ServiceControllerStatus.StopPending
                || x.Status == ServiceControllerStatus.ContinuePending || x.Status == ServiceControllerStatus.PausePending);
        }

        #endregion

        #region Idioma y usuario final

        /// <summary>
        /// Idioma de la interfaz para las siguientes peticiones; una cultura desconocida es error.
        /// </summary>
        public GetDataMessageResult ChangeDisplayLanguage(string culture)
        {
            return DataMessage(() =>
            {
                CultureInfo cultureInfo = CultureInfo.GetCultureInfo(culture, true);
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                CultureInfo.CurrentUICulture = cultureInfo;
                return cultureInfo.Name;
            });
        }

        /// <summary>
        /// Registra en el servicio los datos del usuario final de este equipo.
        /// </summary>
        public bool SaveEndUserDatas(GetUserData data)
        {
            data.ComputerID = string.IsNullOrEmpty(data.ComputerID) ? ComputerUtil.GetComputerID() : data.ComputerID;

            return JsonConvert.DeserializeObject<bool>(ServiceHelper.CallRestService(new CallServiceParams
            {
                AuthorizationHeader = string.Empty,
                Format = Format.JSON,
                Parameters = new object[] { data },
                RequestUri = new Uri(ConfigUtil.Get("SaveEndUserDatas")),
                RestMethod = RestMethod.POST,
                TransactionKey = Guid.NewGuid()
            }));
        }

        #endregion

        /// <summary>
        /// Data con el resultado, o ExceptionId y Message con el error registrado.
        /// </summary>
        private static GetDataMessageResult DataMessage(Func<object> action)
        {
            try
            {
                return new GetDataMessageResult { Data = action() };
            }
            catch (Exception ex)
            {
                return new GetDataMessageResult
                {
                    ExceptionId = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error }),
                    Message = ex.Message
                };
            }
        }
    }
}
