/*
 * Exposes local HTTP endpoints that check which products, SQL Server instances, SSMS and .NET
 * Framework versions exist on the machine, diagnose a product against its baseline, download
 * installers with retries, and run installations and repairs. Most actions delegate to
 * BaseLineLocalManager or a diagnoser or installer from the factories. On failure they record
 * telemetry through TrackingUtil and return either a default value with status 200 or status 409
 * or 500. JsonInit stores the diagnosis and install lists in the session under "scriptDiagnostic"
 * and "scriptInstall". RepairDiagnostic and AppToInstall read those keys back, so JsonInit must
 * run earlier in the same session. Installers are looked for under a Program Files updates folder
 * computed once per process, or under the folder that BritevexUtil.GetPelvefenBasePath returns,
 * depending on the action.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Common.FileSystem;
using Britevex.Diagnostic.Common.Framework;
using Britevex.Diagnostic.Common.SQL;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Common.WindowsService;
using Britevex.Diagnostic.Core;
using Britevex.Diagnostic.Core.Diagnostic;
using Britevex.Diagnostic.Core.DiagnoserFactory;
using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;
using Britevex.Diagnostic.Core.InstallerFactory;
using Britevex.Diagnostic.Core.InstallerFactory.Interface;
using Britevex.Diagnostic.Core.Middleware.API;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Schema.Params_Results;
using EnumLists = Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Storage.Repository;
using Britevex.Diagnostic.Tracking;
using Britevex.Diagnostic.WebApp.API.Base;
using Britevex.Diagnostic.WebApp.Properties;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Task = System.Threading.Tasks.Task;

namespace Britevex.Diagnostic.WebApp.API
{
    /// <summary>
    /// The managers and controllers below are built in the constructor, so every controller
    /// instance gets its own set. GetSQLAddInstanceFromServer calls GetProductSQLInstance on
    /// another machine at api/BaseLineLocal on port 5000, so that is the path a remote copy of this
    /// service must expose.
    /// </summary>
    public class BaseLineLocalController : BaseAPIController
    {
        /// <summary>
        /// Shared by the actions that do not build their own manager. Many actions declare a local
        /// BaseLineLocalManager with the same name, which hides this field inside those methods, so
        /// nothing held in one manager instance is seen by the other.
        /// </summary>
        private BaseLineLocalManager baseLineLocalManager;
        private SystemVersionLocalRepository systemVersionRepository;
        /// <summary>
        /// Used only by JsonInit when Type is DiagnosticType.Install, where it receives the
        /// FullDiagnostic flag.
        /// </summary>
        private DiagnosticManager diagnosticManager;
        /// <summary>
        /// Used by JsonInit for every other Type, and by ProductInstallers and
        /// ValidatePrerequisitesInstallationProduct.
        /// </summary>
        private DiagnosticNoProductManager diagnosticNoProductManager;
        /// <summary>
        /// Used by DownloadNetFwInstallerForNoProduct. InstallNetFrameworkForNoProduct builds its
        /// own NetFrameworkController instead.
        /// </summary>
        private NetFrameworkController netFrameworkController;
        /// <summary>
        /// Used by InstallSQLForNoProduct. The SSMS and SQL download actions each create a local
        /// SQLController.
        /// </summary>
        private SQLController sQLController;

        /// <summary>
        /// Compared with the integer parsed from SQLUtil.GetNetVersion in
        /// CheckNetFrameworkInstallerForUpdater. For example "472" parses to 472, and 472 &gt;= 461
        /// gives true. A value that cannot be parsed leaves 0, which gives false.
        /// </summary>
        private const int minNetFrameworkVersionAllowed = 461;
        /// <summary>
        /// One file name shared by DownloadNetFrameworkForUpdater, which checks for and downloads
        /// this file, and InstallNetFrameworkForUpdater, which installs it. Both resolve it under
        /// the Actualizaciones folder of the Pelvefen base path.
        /// </summary>
        private const string netFrameworkUpdaterFileName = "NET FRAMEWORK 4.6.1.EXE";
        /// <summary>
        /// These static settings are read from configuration once, when the type is first used, so
        /// changing the configuration later has no effect until the process restarts.
        /// </summary>
        private static string REMOTEPATHNetFw = ConfigUtil.Get("RemotePathNetFw");
        /// <summary>
        /// A URL prefix. Callers append product, version and a diagnostic or install type separated
        /// by "/", then deserialize the reply as a Guid version id.
        /// </summary>
        private static string GetSystemVersionId = ConfigUtil.Get("GetSystemVersionId");
        /// <summary>
        /// Parsed with int.TryParse in each download loop. If the setting is missing or not
        /// numeric, TryParse writes 0 over the default of 3, and the do-while then runs exactly one
        /// attempt.
        /// </summary>
        private static string MaxDownloadAttempts = ConfigUtil.Get("MaxDownloadAttempts");
        /// <summary>
        /// Milliseconds to sleep between download attempts. A value that cannot be parsed becomes 0
        /// through TryParse, so retries then follow each other without a pause.
        /// </summary>
        private static string MaxTimeToWait = ConfigUtil.Get("MaxTimeToWait");
        /// <summary>
        /// Relative folder that is combined with prog. For example, on a 64-bit system an installer
        /// name X resolves to the x86 Program Files folder, then
        /// DescargasPelvefen\Actualizaciones\X.
        /// </summary>
        private static string UpdatesPath = @"DescargasPelvefen\Actualizaciones";
        /// <summary>
        /// RepairDiagnostic uses this component name, together with ComponentesiExe and order 99,
        /// for the single entry that replaces the separate app server, digital formats and document
        /// manager reinstall entries.
        /// </summary>
        private static string Componentesi = "BriteVex Componentes i";
        private static string ComponentesiExe = "LORLEREL i Componentes i.exe";
        /// <summary>
        /// Service name passed with the process name saci to StopServiceAndWait before
        /// reinstalling. It is also the Description of the entry that RepairSevice restores
        /// afterwards.
        /// </summary>
        private static string Saci_BriteVex = "Saci_BriteVex";
        private static string saci = "saci";
        /// <summary>
        /// Folder under GetBritevexBasePath that RepairDiagnostic uses as the Path of the saci.exe
        /// service entry.
        /// </summary>
        private static string servidorAplicaciones = "Servidor de Aplicaciones";
        /// <summary>
        /// Kept in lower case because it is compared with ProductName.ToLowerInvariant() when
        /// RepairDiagnostic decides whether the baseline includes the combined components
        /// installer.
        /// </summary>
        private static string britevexComponentesi = "britevex componentes i";
        /// <summary>
        /// The license server service and process are stopped together with saci before
        /// reinstalling and are included in the service repair list afterwards.
        /// </summary>
        private const string licenseServerServiceName = "AppKeyLicenseServer_Velrilor_V4";
        private const string licenseServerProcessName = "AppKeyLicenseServer";
        private const string licenseServerPath = @"Servidor de Licencias\AppKey";


        /// <summary>
        /// Resolves to the x86 Program Files folder on 64-bit Windows and to the plain Program
        /// Files folder otherwise. Every UpdatesPath-based installer path in this controller uses
        /// this value.
        /// </summary>
        private static string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);

        /// <summary>
        /// Builds one instance of every collaborator per controller. None of them is injected, so
        /// replacing one means editing this constructor.
        /// </summary>
        public BaseLineLocalController()
        {
            baseLineLocalManager = new BaseLineLocalManager();
            systemVersionRepository = new SystemVersionLocalRepository();
            diagnosticManager = new DiagnosticManager();
            diagnosticNoProductManager = new DiagnosticNoProductManager();
            netFrameworkController = new NetFrameworkController();
            sQLController = new SQLController();
        }

        #region Internas

        /// <summary>
        /// Returns true or false from the manager. Any exception is swallowed and reported as false
        /// with status 200, so the caller cannot tell a failed check from SSMS being absent.
        /// </summary>
        [HttpGet, Route("SSMSIsInstalled/")]
        public JsonResult SSMSIsInstalled()
        {
            bool isSSMSInstalled = false;
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                isSSMSInstalled = baseLineLocalManager.SSMSIsInstalled();
                return Json(isSSMSInstalled);
            }
            catch
            {
                return Json(isSSMSInstalled);
            }
        }

        /// <summary>
        /// Returns the manager's string unchanged. If the manager throws, the result is an empty
        /// string with status 200.
        /// </summary>
        [HttpGet, Route("SystemIsInstalled/{SystemName}/{SystemVersion}")]
        public JsonResult SystemIsInstalled(string SystemName, string SystemVersion)
        {
            string isSystemInstalled = string.Empty;
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                isSystemInstalled = baseLineLocalManager.SystemIsInstalled(SystemName, SystemVersion);
                return Json(isSystemInstalled);
            }
            catch
            {
                return Json(isSystemInstalled);
            }
        }

        /// <summary>
        /// The installation type comes back as a plain string. An exception inside the manager
        /// leaves it empty, and both branches return the same JSON shape.
        /// </summary>
        [HttpGet, Route("ValidateInstallationType")]
        public JsonResult ValidateInstallationType()
        {
            string installType = string.Empty;

            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                installType = baseLineLocalManager.ValidateInstallationType();
            }
            catch 
            {
                return Json(installType);
            }
            return Json(installType);
        }

        /// <summary>
        /// Starts from a result that marks the server as neither installed nor installed as a
        /// service. That default is returned when the manager throws, so a failure looks like an
        /// absent installation.
        /// </summary>
        [HttpGet, Route("BriteVexServerIsInstalled/{SystemName}")]
        public JsonResult BriteVexServerIsInstalled(string SystemName)
        {
            GetBriteVexServerResult britevexServerInstalled = new GetBriteVexServerResult()
            {
                IsInstalled = false,
                InstalledAsService = false
            };
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                britevexServerInstalled = baseLineLocalManager.BriteVexServerIsInstalled(SystemName);
                return Json(britevexServerInstalled);
            }
            catch 
            {
                return Json(britevexServerInstalled);
            }
        }

        /// <summary>
        /// Regresa las rutas de instalación del producto a partir del parámetro inicial.
        /// </summary>
        /// <param name="SystemName"></param>
        /// <returns></returns>
        [HttpGet, Route("GetProductInstallationPaths/{SystemName}")]
        public JsonResult GetProductInstallationPaths(string SystemName)
        {
            // These defaults (not installed, empty paths) are sent back whenever the manager
            // throws, so callers should treat an empty ProgramFilesPath as unknown rather than as
            // an actual path.
            GetInstallationPathsResult getInstallationPaths = new GetInstallationPathsResult()
            {
                IsInstalled = false,
                ProgramFilesPath = string.Empty,
                EmpresasPath = string.Empty
            };
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                getInstallationPaths = baseLineLocalManager.GetProductInstallationPaths(SystemName);
                return Json(getInstallationPaths);
            }
            catch
            {
                return Json(getInstallationPaths);
            }
        }

        /// <summary>
        /// Metodo Api que busca el sql instalado en un servidor remoto solo si exite comunicacion a traves de la red.
        /// </summary>
        /// <param name="ServerIp"></param>
        /// <returns></returns>
        [HttpGet, Route("GetSQLAddInstanceFromServer/{ServerIp}")]
        public JsonResult GetSQLAddInstanceFromServer(string ServerIp)
        {
            // The product name is fixed to "Contabilidad", so this always asks the remote machine
            // for that product's SQL instance. The request goes to port 5000 of ServerIp, path
            // api/BaseLineLocal/GetProductSQLInstance/Contabilidad, which is the
            // GetProductSQLInstance action of another copy of this controller.
            string uri = String.Empty;
            GetSQLInstanceResult results = new GetSQLInstanceResult()
            {
                IsInstalled = false,
                SQLInstance = String.Empty
            };
            try
            {
                string productName = "Contabilidad";
                uri = "http://" + ServerIp + ":5000/api/BaseLineLocal/GetProductSQLInstance/" + productName;

                // The request sends no authorization header and no parameters. Each call gets a
                // fresh Guid as its transaction key, so separate calls can be told apart in the
                // helper's own tracking.
                var callServiceParams = new CallServiceParams
                {
                    AuthorizationHeader = String.Empty,
                    Format = Common.Format.JSON,
                    Parameters = new object[] { },
                    RequestUri = new Uri(uri),
                    RestMethod = RestMethod.GET,
                    TransactionKey = Guid.NewGuid()
                };

                //Llama y recibe el JSON del servidor
                var responseRest = Common.ServiceHelper.CallRestService(callServiceParams);

                // The remote action returns the same GetSQLInstanceResult shape. Any exception
                // from the network call or from deserializing the reply falls to the catch and
                // yields IsInstalled false with an empty instance.
                results = JsonConvert.DeserializeObject<GetSQLInstanceResult>(responseRest);

                return Json(results);
            }
            catch
            {
                return Json(results);
            }
            
        }

        /// <summary>
        /// Regresa la instancia de SQL del producto desde el registro de Windows dependiendo del sistema que se envió.
        /// </summary>
        /// <param name="SystemName"></param>
        /// <returns></returns>
        [HttpGet, Route("GetProductSQLInstance/{SystemName}")]
        public JsonResult GetProductSQLInstance(string SystemName)
        {
            // Starts as not installed with an empty instance. The catch returns this object, or
            // whatever the comercialstartpro branch had already filled in before it threw.
            GetSQLInstanceResult getSQLInstance = new GetSQLInstanceResult()
            {
                IsInstalled = false,
                SQLInstance = string.Empty
            };
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();

                // The Start/Pro product reads its database settings from its own diagnoser instead
                // of the manager's registry lookup. IsInstalled becomes true for any non-empty
                // BDEngine, but SQLInstance is filled only when BDEngine is "0". For example,
                // BDEngine "1" yields IsInstalled true with an empty instance.
                if (SystemName.ToLowerInvariant() == "comercialstartpro")
                {
                    IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(SystemName);
                    var bdStartpro = diagnoser.DBDataStartPro();
                    getSQLInstance.IsInstalled = string.IsNullOrEmpty(bdStartpro.BDEngine) ? false : true;
                    if (bdStartpro.BDEngine == "0")
                    {
                        getSQLInstance.SQLInstance = bdStartpro.InstanceName;
                    }
                }
                else
                {
                    // For every other system the manager's result replaces the default object
                    // completely.
                    getSQLInstance = baseLineLocalManager.GetProductSQLInstance(SystemName);
                }

                return Json(getSQLInstance);
            }
            catch 
            {
                return Json(getSQLInstance);
            }
        }

        /// <summary>
        /// Regresa un listado de las instancias de sql compatibles con la versión del sistema correspondiente
        /// </summary>
        /// <param name="SystemName"></param>
        /// <returns></returns>
        [HttpGet, Route("GetCompatibleSQLInstances/{SystemName}/{Version}/{InstallationType}")]
        public ActionResult GetCompatibleSQLInstances(string SystemName, string Version, string InstallationType)
        {
            // Terminal installations skip the whole lookup and get an empty list with status 200.
            // Otherwise each locally installed SQL instance is kept only when its readable version
            // equals, exactly and case-sensitively, the Name of one of the versions the manager
            // allows for SystemName and Version.
            List<string> response = new List<string>();
            try
            {
                // This is a case-insensitive substring test, so any InstallationType containing
                // "terminal", such as "Terminal", counts as terminal.
                if (!InstallationType.ToLowerInvariant().Contains("terminal"))
                {
                    var baseLineLocalManager = new BaseLineLocalManager();
                    var allVersions = baseLineLocalManager.SqlVersions(SystemName, Version);
                    // If the manager returns null, or no local instances exist, the list stays
                    // empty. An exception instead produces status 409 with body false.
                    if (allVersions != null)
                    {
                        var instances = SQLUtil.GetSqlInstanceList();
                        if (instances.Count != 0)
                        {
                            foreach (var instance in instances)
                            {

                                var instanceVersion = SQLUtil.GetSQLReadableVersion(instance);
                                var exist = allVersions.Where(x => x.Name.Equals(instanceVersion)).ToList();
                                if (exist.Count != 0)
                                {
                                    response.Add(instance);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, false);
            }
            return Json(response);
        }

        /// <summary>
        /// The manager wraps its answer with an ExceptionId. Guid.Empty means success, and Data is
        /// returned as JSON. Any other id returns status 500 with the manager's Message. An
        /// exception thrown here returns status 409 with an empty body. CanInstallHEAdd and
        /// CanInstallSDK follow the same three-way mapping.
        /// </summary>
        [HttpGet, Route("CanInstallComponents/{system}/{version}/{installType}")]
        public ActionResult CanInstallComponents(string system, string version, string installType)
        {
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                var response = baseLineLocalManager.IsInstalledComponentOlderVersion(system, version, installType);

                if (response.ExceptionId == Guid.Empty)
                {
                    return Json(response.Data);
                }
                else
                {
                    return StatusCode(500, response.Message);
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, "");
            }
        }

        /// <summary>
        /// Same mapping as CanInstallComponents, applied to the manager's check for an older HE
        /// add-on version.
        /// </summary>
        [HttpGet, Route("CanInstallHEAdd/{system}/{version}/{installType}")]
        public ActionResult CanInstallHEAdd(string system, string version, string installType)
        {
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                var response = baseLineLocalManager.IsInstalledHEAddOlderVersion(system, version, installType);

                if (response.ExceptionId == Guid.Empty)
                {
                    return Json(response.Data);
                }
                else
                {
                    return StatusCode(500, response.Message);
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, "");
            }
        }

        /// <summary>
        /// Same mapping as CanInstallComponents. The manager here checks for an installed SDK with
        /// an invalid version and takes only the system name.
        /// </summary>
        [HttpGet, Route("CanInstallSDK/{System}")]
        public ActionResult CanInstallSDK(string System)
        {
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                var response = baseLineLocalManager.IsInstalledSDKInvalidVersion(System);

                if (response.ExceptionId == Guid.Empty)
                {
                    return Json(response.Data);
                }
                else
                {
                    return StatusCode(500, response.Message);
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, "");
            }
        }

        /// <summary>
        /// Runs the baseline diagnosis for System and Version, retrying while the result is empty
        /// or unusable. It then trims rows that a components or SDK update will handle, saves the
        /// repair and install lists in the session, localizes each row's Type label and returns the
        /// rows together with a download-status flag. RepairDiagnostic and AppToInstall depend on
        /// the session values written here.
        /// </summary>
        [HttpGet("JsonInit", Name = "JsonInit")]
        public IActionResult JsonInit(string System, string Version, string InstallType, string Type, bool FullDiagnostic = true, bool validateOnInstall = true)
        {
            try
            {
                // The Start/Pro display name is mapped to the internal "ComercialStartPro", and
                // SubSystem maps it back. Rows may use either spelling in SubApplicationName, so
                // both are matched later. For any other system, System and SubSystem are equal.
                System = System.Equals("BriteVex Comercial Start / Pro") ? "ComercialStartPro" : System;
                var SubSystem = System.Equals("ComercialStartPro") ? "BriteVex Comercial Start / Pro" : System;
                GetBaseLineJsonResult diagnosticResult = new GetBaseLineJsonResult();

                // The counter is incremented before each pass and the loop runs while it is at
                // most 3, so there are at most four passes (count 1 to 4). Passes that return an
                // empty adapter do not break, so they simply try again.
                var count = 0;

                while (count <= 3)
                {
                    count++;
                    // Only the Install type uses the full diagnostic manager and honors
                    // FullDiagnostic. Any other Type string goes to the no-product manager, which
                    // does not receive FullDiagnostic.
                    diagnosticResult = Type == DiagnosticType.Install.ToString() ? diagnosticManager.GetJsonAdapter(System, Version, InstallType, FullDiagnostic) : diagnosticNoProductManager.GetJsonAdapter(System, Version, InstallType);
                    if (diagnosticResult.BaseLineAdapter.Count != 0)
                    {
                        if (Type == DiagnosticType.Install.ToString())
                        {
                            // An install result counts as usable only if it holds FileSystem rows
                            // whose SubApplicationName contains System or SubSystem.
                            var baseline = diagnosticResult.BaseLineAdapter.Where(x => (x.SubApplicationName.Contains(System) || x.SubApplicationName.Contains(SubSystem)) && x.Type == "FileSystem").ToList();
                            if (baseline.Count == 0)
                            {
                                // Without such rows, the local EF Core database is deleted with
                                // EnsureDeleted, and the next pass regenerates the diagnosis
                                // against an emptied store.
                                var context = new Storage.BritevexDiagnosticContext();
                                context.Database.EnsureDeleted();
                            }
                            else 
                            {
                                // With validateOnInstall set, finding the product's FileSystem
                                // rows is enough to accept this pass.
                                if (validateOnInstall)
                                {
                                    break;
                                }
                                else
                                {
                                    // Without validateOnInstall, the pass is accepted only when no
                                    // FileSystem row is in Warning or Error. Otherwise the
                                    // database is deleted and the loop tries again. After the
                                    // fourth pass the last result is used even if it still has
                                    // such rows.
                                    var valueType = diagnosticResult.BaseLineAdapter.Where(x => x.Type == "FileSystem" && (x.Status == StatusType.Warning || x.Status == StatusType.Error)).ToList();

                                    if (valueType.Count == 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        var context = new Storage.BritevexDiagnosticContext();
                                        context.Database.EnsureDeleted();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-install diagnoses accept the first non-empty result without
                            // further checks.
                            break;
                        }
                    }
                }

                // If all passes came back empty, one synthetic Warning row of type FileSystem with
                // a localized message is returned with a true flag. Nothing is written to the
                // session in that case.
                if (diagnosticResult.BaseLineAdapter.Count() == 0)
                {
                    List<BaseLineJson> oBaseLineJson = new List<BaseLineJson>();
                    oBaseLineJson.Add(new BaseLineJson
                    {
                        Active = true,
                        Type = "FileSystem",
                        ApplicationName = System,
                        SubApplicationName = "BriteVex " + System,
                        Detail = Britevex.Diagnostic.WebApp.Properties.Resource.msgEmptyBaselineError,
                        Status = Schema.StatusType.Warning,
                    });
                    BaseLineJsonResult emptyBaseLineJsonResult = new BaseLineJsonResult(oBaseLineJson, true);

                    return Ok(emptyBaseLineJsonResult);
                }
                //SE QUITAN EL SERVIDOR DE APLIACIONES, FORMATOS DIGITALES, ADD SI EL COMPONENTES SE INSTALA POR MEDIO DE UNA ACTUALIZACIÓN
                if (validateOnInstall && Type == DiagnosticType.Install.ToString() && !(new List<string> { "comercialstartpro", "facturaelectronica" }.Contains(System.ToLowerInvariant())))
                {
                    /***************** Componentes i*****************/
                    string urlVersionLastComponentes = ConfigUtil.Get("GetLastVersion") + "/" + "Componentes";
                    // This block runs only for validated installs of systems other than
                    // comercialstartpro and facturaelectronica. It asks the version service for
                    // the latest Componentes release and the latest SDK release, then compares
                    // them with the locally installed ADD and SDK versions.
                    string responseVersionLastComponentes = JsonConvert.DeserializeObject<string>(ServiceHelper.CallRestService(urlVersionLastComponentes, Common.RestMethod.GET));

                    /***************** Sdk i*****************/
                    string urlVersionLastSDK = ConfigUtil.Get("GetLastVersion") + "/" + "SDK";
                    string responseVersionLastSDK = JsonConvert.DeserializeObject<string>(ServiceHelper.CallRestService(urlVersionLastSDK, Common.RestMethod.GET));

                    // InstallUtil returns an empty string or null when the component is absent.
                    // The comparisons below are then skipped and no rows are removed.
                    string addVersionInstalled = InstallUtil.GetInstalledVersion("ADD");
                    string sdkVersionInstalled = InstallUtil.GetInstalledVersion("SDK");

                    if (!string.IsNullOrEmpty(addVersionInstalled) && !string.IsNullOrEmpty(responseVersionLastComponentes))
                    {
                        // Versions are compared as integers after removing the dots. For example,
                        // installed "12.1.0" becomes 1210 and latest "12.2.0" becomes 1220. Any
                        // difference, higher or lower, removes the rows. A version string that is
                        // not numeric makes int.Parse throw, which ends in the catch with an empty
                        // result.
                        if (int.Parse(addVersionInstalled.Replace(".", "")) != int.Parse(responseVersionLastComponentes.Replace(".", "")))
                        {
                            // When the installed components differ from the latest release, the
                            // app server, document manager, digital formats and spreadsheet rows
                            // are dropped from the diagnosis. Matching is an exact comparison of
                            // the lower-cased SubApplicationName.
                            diagnosticResult.BaseLineAdapter.RemoveAll(x => new List<string>() { "britevex servidor de aplicaciones", "britevex administrador de documentos digitales", "britevex formatos digitales", "britevex hoja electrónica" }.Any(y => y == x.SubApplicationName.ToLowerInvariant()));
                        }
                    }

                    if (!string.IsNullOrEmpty(sdkVersionInstalled) && !string.IsNullOrEmpty(responseVersionLastSDK))
                    {
                        if (int.Parse(sdkVersionInstalled.Replace(".", "")) != int.Parse(responseVersionLastSDK.Replace(".", "")))
                        {
                            // Likewise, only the SDK row is dropped when the installed SDK version
                            // differs from the latest one.
                            diagnosticResult.BaseLineAdapter.RemoveAll(x => new List<string>() { "britevex sdk" }.Any(y => y == x.SubApplicationName.ToLowerInvariant()));
                        }
                    }
                }

                if (Type == DiagnosticType.Install.ToString())
                {
                    // Terminal installs never get the app server installer. This test is an exact
                    // lower-case equality, unlike the substring test in GetCompatibleSQLInstances.
                    if (InstallType.ToLowerInvariant() == "terminal") diagnosticResult.InstallProductParam.RemoveAll(x => x.ComponentName.ToLowerInvariant().Contains("britevex servidor de aplicaciones"));
                    // The install flow stores the repair details and the installer list.
                    // RepairDiagnostic reads back exactly these two keys.
                    SetSession("scriptDiagnostic", JsonConvert.SerializeObject(diagnosticResult.BaseLineDetails));
                    SetSession("scriptInstall", JsonConvert.SerializeObject(diagnosticResult.InstallProductParam));
                }
                else
                {
                    // Other types store a list of GetInstallationParams under the same
                    // "scriptDiagnostic" key, which AppToInstall reads. The key therefore holds a
                    // different JSON shape depending on the Type of the last JsonInit call in the
                    // session.
                    SetSession("scriptDiagnostic", JsonConvert.SerializeObject(diagnosticResult.GetInstallationParams));
                }

                // Rows are returned in InstallationOrder so the caller can show and run them in
                // installation sequence.
                List<BaseLineJson> baseLineProducts = diagnosticResult.BaseLineAdapter.OrderBy(x => x.InstallationOrder).ToList();

                var culture = CultureInfo.CurrentUICulture;
                baseLineProducts.ForEach(x =>
                {
                    // Windows service rows can carry the resource key name msgActivateIsRequired
                    // as a placeholder in Detail. It is swapped for the text of that resource in
                    // the current UI culture.
                    if (x.Type == "WindowsService" && x.Detail.Contains(nameof(Resource.msgActivateIsRequired)))
                    {
                        x.Detail = x.Detail.Replace(nameof(Resource.msgActivateIsRequired), Resource.ResourceManager.GetString(nameof(Resource.msgActivateIsRequired), culture));
                    }

                    // Each Replace works on substrings and acts on the output of the previous one.
                    // Because of that, the order of these lines matters if a localized label ever
                    // contains another enum name. An enum name that is not in the list stays
                    // untranslated.
                    x.Type = x.Type.Replace(EnumLists.DerivedType.FileSystem.ToString(), Resource.ResourceManager.GetString("typeFileSystem", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.COM.ToString(), Resource.ResourceManager.GetString("typeCOM", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.Port.ToString(), Resource.ResourceManager.GetString("typePort", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.Database.ToString(), Resource.ResourceManager.GetString("typeDatabase", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.WindowsRegistry.ToString(), Resource.ResourceManager.GetString("typeWindowsRegistry", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.WindowsService.ToString(), Resource.ResourceManager.GetString("typeWindowsService", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.WebService.ToString(), Resource.ResourceManager.GetString("typeWebService", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.Requirements.ToString(), Resource.ResourceManager.GetString("typeRequirements", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.Prerequisites.ToString(), Resource.ResourceManager.GetString("typePrerequisites", culture));
                    // The Information type uses the resource key "typeInformacion", not a key
                    // built from the enum name.
                    x.Type = x.Type.Replace(EnumLists.DerivedType.Information.ToString(), Resource.ResourceManager.GetString("typeInformacion", culture));
                    x.Type = x.Type.Replace(EnumLists.DerivedType.Protocol.ToString(), Resource.ResourceManager.GetString("typeProtocol", culture));
                });

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                // The flag tells the caller whether the needed files are already present. For
                // Update it checks the downloaded installer. Otherwise it checks the repair folder
                // when there are FileSystem repairs, and is true when there are none.
                BaseLineJsonResult baseLineJsonResult = new BaseLineJsonResult(baseLineProducts, Type == DiagnosticType.Update.ToString() ? baseLineLocalManager.IsDownloadedInstaller(System, Version) : (diagnosticResult.BaseLineDetails.FileSystem.Count > 0 ? baseLineLocalManager.IsDownloadedRepairFolder(System, Version) : true));

                return Ok(baseLineJsonResult);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                // Any exception still returns status 200, with an empty row list and a true flag,
                // so callers see an empty diagnosis instead of an error.
                BaseLineJsonResult baseLineJsonResult = new BaseLineJsonResult(new List<BaseLineJson>() { }, true);

                return Ok(baseLineJsonResult);
            }
        }

        /// <summary>
        /// Reports whether the updater is registered under the current user's Run key, the standard
        /// Windows key for programs started at logon. The value named ActualizadorBriteVex only has
        /// to exist; its content is not checked.
        /// </summary>
        [HttpGet, Route("CheckUpdaterIsInstalled")]
        public ActionResult CheckUpdaterIsInstalled()
        {
            try
            {
                RegistryUtil registryUtil = new RegistryUtil();
                // Path.Combine joins the registry subkey with backslashes, the Windows separator,
                // giving SOFTWARE\Microsoft\Windows\CurrentVersion\Run.
                var registryValue = registryUtil.Read(Registry.CurrentUser, System.IO.Path.Combine("SOFTWARE", "Microsoft", "Windows", "CurrentVersion", "Run"), "ActualizadorBriteVex");

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                return Json(registryValue != null);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, false);
            }
        }

        /// <summary>
        /// Registers the notifier executable under the current user's Run key, so Windows starts it
        /// at that user's logon. OpenUpdater launches the same path immediately, and
        /// CheckUpdaterIsInstalled checks this value.
        /// </summary>
        [HttpGet, Route("InstallUpdater")]
        public ActionResult InstallUpdater()
        {
            try
            {
                RegistryUtil registryUtil = new RegistryUtil();
                string notificatorPath = System.IO.Path.Combine(BritevexUtil.GetPelvefenBasePath(), "Notifier", "Britevex.Diagnostic.Notification.exe");

                var isCreatedRegistry = registryUtil.Write(Registry.CurrentUser, System.IO.Path.Combine("SOFTWARE", "Microsoft", "Windows", "CurrentVersion", "Run"), "ActualizadorBriteVex", notificatorPath);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                // RegistryUtil.Write reports failure by returning false, which maps to status 409
                // with body false, the same as a thrown exception.
                if (isCreatedRegistry)
                {
                    return Json(true);
                }
                else
                {
                    return StatusCode(409, false);
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, false);
            }
        }

        /// <summary>
        /// Repairs and reinstalls a product using the lists that JsonInit saved in the session. The
        /// steps are: resolve the installed version, rewrite the installer list, download repair
        /// zips, run the repair script, patch a Comercial setting, stop services, reinstall,
        /// restore services and restart SQL-dependent services. The method returns void, so the
        /// caller always gets an empty success response, and failures appear only in telemetry.
        /// </summary>
        [HttpGet, Route("RepairDiagnostic/{system}")]
        public void RepairDiagnostic(string system)
        {
            try
            {
                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Obtener la versión instalada del producto", SeverityLevel = SeverityLevel.Information });
                //Obtiene la versión instalada del producto
                var version = InstallUtil.GetInstalledVersion(system);
                // hojaelectronica may not be found by InstallUtil. It then falls back to
                // GetValueFromSubKey on the machine Uninstall key, passing DisplayVersion,
                // DisplayName and the product's display name.
                if (string.IsNullOrEmpty(version))
                {
                    if (system.ToLowerInvariant() == "hojaelectronica")
                    {
                        RegistryUtil registryUtil = new RegistryUtil();
                        version = registryUtil.GetValueFromSubKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", "DisplayVersion", "DisplayName", "Hoja Electrónica del ADD");
                    }
                }

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Obtener el path del instalador del producto.", SeverityLevel = SeverityLevel.Information });
                //Obtiene el path de donde se ecuentra el instalador
                string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
                // Dots in the version become dashes in the folder name. For example, system
                // contabilidad at version 12.1.0 maps to
                // ...\DescargasPelvefen\Actualizaciones\contabilidad\12-1-0 under Program Files.
                // This is the folder ExecuteScript works from.
                var path = Path.Combine(prog, "DescargasPelvefen", "Actualizaciones", system, version.Replace(".", "-"));

                Common.Engine.Engine engine = new Common.Engine.Engine();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Obtener la lista de lo que hay que reparar (FileSystem, WindowsRegistry, etc.)", SeverityLevel = SeverityLevel.Information });
                //Obtiene la lista de lo que hay que reparar
                BaseLineDetails session = new BaseLineDetails();
                // Without a stored diagnosis the repair runs with an empty BaseLineDetails, so no
                // files are downloaded or repaired from it.
                if (HttpContext.Session.GetString("scriptDiagnostic") != null)
                {
                    session = JsonConvert.DeserializeObject<BaseLineDetails>(HttpContext.Session.GetString("scriptDiagnostic"));
                }

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Obtener la lista de componentes a reinstalar.", SeverityLevel = SeverityLevel.Information });
                //Obtiene la lista de instaladores a ejecutar o reinstalar
                List<InstallProduct> installProduct = new List<InstallProduct>();
                // The install list has no null check. If JsonInit did not store "scriptInstall" in
                // this session, deserialization fails and the whole repair stops in the catch.
                installProduct = JsonConvert.DeserializeObject<List<InstallProduct>>(HttpContext.Session.GetString("scriptInstall"));

                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Obtener ID de la versión del producto a reparar.", SeverityLevel = SeverityLevel.Information });
                //Obtiene el Id de la versión del producto a reparar
                var systemVersionId = baseLineLocalManager.GetSystemVersionId(system, version, DiagnosticType.Update);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Obtener lista de instaladores.", SeverityLevel = SeverityLevel.Information });
                //Obtiene la lista de instaladores del producto.
                GetBaseLineResult baseLine = (GetBaseLineResult)baseLineLocalManager.GetBaseLine(systemVersionId).Data;

                var installProductsValid = new List<InstallProduct>();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Validar el instalador a utilizar (en componentes i)", SeverityLevel = SeverityLevel.Information });
                //Proceso para validar que la lista de reparación utilice el instalador de BriteVex Componentes i para formatos, administrador o serv de aplicacion
                if (baseLine.InstallerProduct.Where(x => x.ProductName.ToLowerInvariant() == britevexComponentesi).ToList().Count > 0)
                {
                    installProduct.ForEach(x =>
                    {
                        if (new List<string> { "britevex formatos digitales", "britevex servidor de aplicaciones", "britevex administrador de documentos digitales" }.Any(x.ComponentName.ToLowerInvariant().Contains))
                        {
                            if (installProductsValid.Where(i => i.ComponentName == Componentesi).ToList().Count == 0)
                            {
                                installProductsValid.Add(new InstallProduct
                                {
                                    ComponentName = Componentesi,
                                    InstallationOrder = 99,
                                    InstallerName = ComponentesiExe,
                                });
                            }
                        }
                        else
                        {
                            installProductsValid.Add(new InstallProduct
                            {
                                ComponentName = x.ComponentName,
                                InstallationOrder = x.InstallationOrder,
                                InstallerName = x.InstallerName,
                                Params = x.Params
                            });
                        }
                    });
                }
                else
                {
                    // Otherwise the session list is used as it is; the same list object is
                    // assigned.
                    installProductsValid = installProduct;
                }

                var orderInstallProduct = installProductsValid.OrderBy(x => x.InstallationOrder).ToList();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Descargar los archivos Zip para las reparaciones.", SeverityLevel = SeverityLevel.Information });
                //Descargar los archivos ZIP
                if (session.FileSystem.Count > 0)
                { DownloadRepairFolder(system, version); }

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Iniciar reparaciones.", SeverityLevel = SeverityLevel.Information });
                //Reparación
                engine.ExecuteScript(session, path, system);

                /*
                 Proceso para actualizar el archivo de configuración del asistente de comercial por tema de actualización del SP. 
                 */
                if (system.ToLowerInvariant() == "comercial")
                {
                    // The key text, including its inner spaces, must match the line in
                    // MGWMensajes.ini exactly, because it is used both to read and to write that
                    // setting.
                    string servicPackActual = string.Empty;
                    string configVariable = "16     =";
                    string pathFolderComercial = Path.Combine(BritevexUtil.GetBritevexBasePath(), "Comercial");
                    // Only the first installer whose name contains "service pack" is used.
                    // Removing the product prefix leaves the service pack label; for example, the
                    // prefix followed by "Service Pack 3" yields "Service Pack 3".
                    var servicPack = baseLine.InstallerProduct.Where(x => x.ProductName.ToLowerInvariant().Contains("service pack")).FirstOrDefault();

                    if (servicPack != null)
                    {
                        servicPackActual = servicPack.ProductName.Replace("BriteVex Comercial ", "");

                        var configVariableValue = BritevexUtil.GetValueFromPropertyFile(Path.Combine(pathFolderComercial, "MGWMensajes.ini"), configVariable);
                        // The ini value is written only when it is empty, so an existing service
                        // pack value is never overwritten.
                        if (string.IsNullOrEmpty(configVariableValue))
                        {
                            BritevexUtil.SetValueFromPropertyFile(configVariable, configVariable + servicPackActual, Path.Combine(pathFolderComercial, "MGWMensajes.ini"));
                        }
                    }
                }

                /*
                * PROCESO DE INSTALACION.
                */
                if (orderInstallProduct.Count() > 0)
                {
                    // Both services are stopped, waiting on their processes, before any installer
                    // runs. After installation, RepairSevice with true is given both of them
                    // again.
                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Detener el servicio saci.", SeverityLevel = SeverityLevel.Information });
                    //Se detiene el servicio cuando sea necesario
                    WindowsServiceManager windowsServiceManager = new WindowsServiceManager();
                    windowsServiceManager.StopServiceAndWait(Saci_BriteVex, saci);
                    windowsServiceManager.StopServiceAndWait(licenseServerServiceName, licenseServerProcessName);

                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Instalando en base a la lista de re-instalación de componentes.", SeverityLevel = SeverityLevel.Information });
                    //Se vuelve a isntalar los componentes si es necesario.

                    IInstaller installer = new InstallerFactory().GetInstaller(system);
                    // Repairs reinstall with empty SQL instance and password arguments, unlike
                    // InstallProduct, which passes the user's SQL values.
                    installer.InstallProduct(orderInstallProduct, system, version, "", "");

                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Iniciar el servicio Saci", SeverityLevel = SeverityLevel.Information });

                    var britevexBasePath = BritevexUtil.GetBritevexBasePath();
                    var pathSaci = Path.Combine(britevexBasePath, servidorAplicaciones);
                    var pathLicenseServer = Path.Combine(britevexBasePath, licenseServerPath);
                    // The saci entry points at the app server folder. The license server entry
                    // carries an empty Path, leaving its location to RepairSevice.
                    new WindowsServiceController().RepairSevice(
                        new List<WindowsService> 
                            {
                                new WindowsService{ Description = Saci_BriteVex, Name = saci + ".exe", Path = pathSaci },
                                new WindowsService{ Description = licenseServerServiceName, Name = "AppKeyLicenseServer.exe", Path = "" }
                            }, true);
                }

                /*
                * Proceso reinicio de servicios dependientes
                 */
                IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(system);
                // Dependent services are restarted only for non-terminal installs, and only for
                // systems whose lower-cased name contains contabilidad or bancos.
                if (diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString() != EnumLists.InstallationType.Terminal.ToString())
                {
                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = "Reiniciar las dependencias del Servidor BriteVex.", SeverityLevel = SeverityLevel.Information });

                    if (new List<string> { "contabilidad", "bancos" }.Any(system.ToLowerInvariant().Contains))
                    {

                        WindowsServiceUtil manager = new WindowsServiceUtil();
                        var instance = diagnoser.GetSqlInstance(diagnoser, "Servidor");
                        // The SQL service is found by its display name. For example, instance
                        // SQLEXPRESS is looked up as "SQL Server (SQLEXPRESS)", and the resulting
                        // service name is passed on with the server properties file path.
                        string serviceName = manager.GetServiceName("SQL Server (" + instance + ")");

                        BritevexUtil.RestartServerBriteVexDependencies(diagnoser.GetBritevexPropertiesFilePath(diagnoser, "Servidor"), serviceName);
                    }
                }

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }
        }

        /// <summary>
        /// Called by RepairDiagnostic before the repair script runs. When no version is given it
        /// uses the installed one. It then asks the version service for the Install version id,
        /// built as prefix + lower-cased system + "/" + version + "/Install", and downloads that
        /// version's local updates. Errors do not propagate: they set success to false and add the
        /// exception message.
        /// </summary>
        public Response<string> DownloadRepairFolder(string system, string version = null)
        {
            Response<string> response = new Response<string>() { success = true };
            try
            {
                if (string.IsNullOrEmpty(version)) version = InstallUtil.GetInstalledVersion(system);

                string urlVersionLast = ConfigUtil.Get("GetSystemVersionId") + system.ToLower() + "/" + version + "/" + DiagnosticType.Install.ToString();
                string response2 = ServiceHelper.CallRestService(urlVersionLast, Common.RestMethod.GET);
                var idVersion = JsonConvert.DeserializeObject<Guid>(response2);

                baseLineLocalManager.DownloadLocalUpdates(idVersion, system, version, DiagnosticType.Install);
                response.success = true;
            }
            catch (Exception ex)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage { type = MessageType.Error, message = ex.Message });
            }

            return response;
        }

        /// <summary>
        /// Método que descarga el instalar de framework para la actualización del actualizador
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("DownloadNetFrameworkForUpdater")]
        public ActionResult DownloadNetFrameworkForUpdater()
        {
            // Looks for the updater's .NET Framework installer under the Actualizaciones folder of
            // the Pelvefen base path, using the "net-framework" check. It downloads the installer
            // only when the check fails. It returns true if the file was present or was
            // downloaded, and status 409 with false otherwise or on any exception.
            try
            {
                var basePath = BritevexUtil.GetPelvefenBasePath();
                var filePath = System.IO.Path.Combine(basePath, "Actualizaciones", netFrameworkUpdaterFileName);
                var isDowloaded = InstallUtil.InstallerExists(filePath, "net-framework", true);
                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                if (isDowloaded)
                {
                    return Json(true);
                }
                else
                {
                    isDowloaded = NetFrameworkUtil.DownloadNetFwInstaller(filePath);
                    if (isDowloaded)
                    {
                        return Json(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_NET_FRAMEWORK, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_INSTALL_NET_FRAMEWORK), Exception = ex, SeverityLevel = SeverityLevel.Error });
            }
            return StatusCode(409, false);
        }

        /// <summary>
        /// Instala el framework que descargó DownloadNetFrameworkForUpdater.
        /// </summary>
        [HttpGet, Route("InstallNetFrameworkForUpdater")]
        public ActionResult InstallNetFrameworkForUpdater()
        {
            // Reuses the no-product install with empty product, version and install type, which
            // that method does not use, and with the updater's fixed installer file name.
            return InstallNetFrameworkForNoProduct("", "", "", netFrameworkUpdaterFileName);
        }

        /// <summary>
        /// Abre el actualizador que InstallUpdater registra al iniciar Windows.
        /// </summary>
        [HttpGet, Route("OpenUpdater")]
        public ActionResult OpenUpdater()
        {
            // Starts the same notifier executable that InstallUpdater registers. Process.Start
            // throws if the file is missing, which is reported as status 409 with false.
            try
            {
                Process.Start(System.IO.Path.Combine(BritevexUtil.GetPelvefenBasePath(), "Notifier", "Britevex.Diagnostic.Notification.exe"));
                return Json(true);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, false);
            }
        }

        /// <summary>
        /// Installs .NET Framework from the Actualizaciones folder of the Pelvefen base path, not
        /// from the Program Files updates folder. The message is the resource "msgFW" + ErrorCode
        /// in the current culture, and it is null when no such resource exists. Exit codes 0 and
        /// 3010 count as success and return that message. Any other exit code returns status 409
        /// with the same resource text as body.
        /// </summary>
        [HttpPost, Route("InstallNetFrameworkForNoProduct/{Product}/{Version}/{InstallType}/{InstallerName}")]
        public ActionResult InstallNetFrameworkForNoProduct(string Product, string Version, string InstallType, string InstallerName)
        {
            string responseMessage = string.Empty;
            try
            {
                var basePath = BritevexUtil.GetPelvefenBasePath();
                var path = System.IO.Path.Combine(basePath, "Actualizaciones");
                GetInstallationResult netFwResult = null;
                NetFrameworkController netFwController = new NetFrameworkController();
                netFwResult = netFwController.InstallFramework(REMOTEPATHNetFw, path, InstallerName);

                string responseSuccess = Resource.ResourceManager.GetString("msgFW" + netFwResult.ErrorCode, CultureInfo.CurrentCulture);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                if (netFwResult.ExitCode != 0 && netFwResult.ExitCode != 3010)
                {
                    responseMessage = netFwResult.Message;
                    if (!string.IsNullOrEmpty(responseSuccess)) { responseMessage = responseSuccess; }
                    return StatusCode(409, responseSuccess);
                }

                return Json(responseSuccess);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_NET_FRAMEWORK, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_INSTALL_NET_FRAMEWORK), Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, Resource.msgNetFwErrorInstall);
            }
        }

        /// <summary>
        /// The installer name is upper-cased and resolved under the Program Files updates folder.
        /// Exceptions are not turned into an HTTP error; they return the InstallError enum value as
        /// JSON with status 200.
        /// </summary>
        [HttpPost, Route("InstallSSMS")]
        public IActionResult InstallSSMS([FromBody] InstallSQLMSParam param)
        {
            InstallSSMSResultType ssmsInstallResult;
            try
            {
                var path = Path.Combine(prog, UpdatesPath, param.InstallerName.ToUpper());
                var baseLineLocalManager = new BaseLineLocalManager();
                ssmsInstallResult = baseLineLocalManager.InstallSSMS(path);

                return Json(ssmsInstallResult);
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_SSMS, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_INSTALL_SSMS), Exception = ex, SeverityLevel = SeverityLevel.Error });
                ssmsInstallResult = InstallSSMSResultType.InstallError;
                return Json(ssmsInstallResult);
            }
        }

        /// <summary>
        /// Resolves the SQL installer file name from version and language, gets the product version
        /// id from the version service, and runs the SQL setup with the given instance and
        /// password. A zero exit code returns a localized success text. Any other exit code returns
        /// status 409 with a localized error text, and exceptions return the generic SQL install
        /// error.
        /// </summary>
        [HttpPost, Route("InstallSQLForNoProduct")]
        public ActionResult InstallSQLForNoProduct([FromBody] InstallSQLParam param)
        {
            string responseMessage = string.Empty;
            try
            {
                var installerName = baseLineLocalManager.SqlInstallerName(param.SQLVersion, param.SQLLanguage).ToUpper();

                var _windowsVersion = InstallUtilLite.GetWindowsVersion();
                GetInstallationResult sqlResult = new GetInstallationResult();

                // The version id URL appends the lower-cased product name, the product version and
                // the lower-cased install type to the configured prefix, each separated by "/".
                string urlVersionLast = GetSystemVersionId + param.ProductName.ToLower() + "/" + param.ProductVersion + "/" + param.InstallType.ToLower();
                string response2 = ServiceHelper.CallRestService(urlVersionLast, Common.RestMethod.GET);
                var idVersion = JsonConvert.DeserializeObject<Guid>(response2);

                var path = Path.Combine(prog, UpdatesPath, installerName);
                sqlResult = sQLController.InstallSQL(param.Instance, param.Password, idVersion.ToString(), path);

                if (sqlResult.ExitCode == 0)
                {
                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El método {0} regresó el mensaje: {1}", MethodBase.GetCurrentMethod().Name, responseMessage), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                }

                string responseSuccess;

                // An exit code of -1 always maps to the msgSql0x1 resource. For any other code, an
                // ErrorCode E is looked up as the resource key "msgSql" + E.
                if (sqlResult.ExitCode == -1)
                {
                    responseSuccess = Resource.ResourceManager.GetString("msgSql0x1", CultureInfo.CurrentCulture);
                }
                else
                {
                    responseSuccess = Resource.ResourceManager.GetString("msgSql" + sqlResult.ErrorCode, CultureInfo.CurrentCulture);

                    // For this specific error code the message carries a {0} placeholder. It is
                    // filled with the 64-bit or the 32-bit redistributable download address,
                    // chosen by the OS bitness.
                    if (sqlResult.ErrorCode == "0x84BC0666")
                    {
                        string link = Environment.Is64BitOperatingSystem ? "https://downloads.example/redist/vc_redist.x64.exe" : "https://downloads.example/redist/vc_redist.x86.exe";
                        responseSuccess = string.Format(responseSuccess, link);
                    }

                    // An error code without its own resource falls back to msgSqlDefaultError, so
                    // the text sent back is not empty unless that resource is missing too.
                    if (string.IsNullOrEmpty(responseSuccess))
                    {
                        responseSuccess = Resource.ResourceManager.GetString("msgSqlDefaultError", CultureInfo.CurrentCulture);
                    }
                }

                if (sqlResult.ExitCode != 0)
                {
                    responseMessage = responseSuccess;
                    Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_PRODUCT, Message = responseMessage, Exception = new Exception(), SeverityLevel = SeverityLevel.Error });
                    return StatusCode(409, responseMessage);
                }

                return Json(responseSuccess ?? responseMessage);
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_INSTALL_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, Resource.msgSqlErrorInstall);
            }
        }

        /// <summary>
        /// The installer name is SQLVersion + SQLLanguage + ".EXE" in upper case; for example
        /// ssms18 and es give SSMS18ES.EXE. The file is checked under the Actualizaciones folder of
        /// the Pelvefen base path with the "sqlms" check, while downloadSSMSInstaller looks in the
        /// Program Files updates folder.
        /// </summary>
        [HttpPost, Route("CheckForSSMSInstallerLocally/{SQLLanguage}/{SQLVersion}")]
        public ActionResult CheckForSSMSInstallerLocally(string SQLLanguage, string SQLVersion)
        {
            GetSSMSInstallerResult getSSMS = new GetSSMSInstallerResult()
            {
                InstallerExists = false,
                InstallerName = string.Empty
            };
            try
            {
                getSSMS.InstallerName = (SQLVersion + SQLLanguage + ".EXE").ToUpper();
                var basePath = BritevexUtil.GetPelvefenBasePath();
                var filePath = Path.Combine(basePath, "Actualizaciones", getSSMS.InstallerName);
                getSSMS.InstallerExists = InstallUtil.InstallerExists(filePath, "sqlms", true);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CHECK_SSMS, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, Resource.msgSQLMSinstallerNotFound);
            }
            return Json(getSSMS);
        }

        /// <summary>
        /// Ensures the Program Files updates folder exists before checking for the SQL installer
        /// with the "sql" check. It returns that bool with status 200, or status 409 with a
        /// download error message on exception.
        /// </summary>
        [HttpPost, Route("CheckSQLInstallerForNoProduct/{SQLLanguage}/{SQLVersion}")]
        public ActionResult CheckSQLInstallerForNoProduct(string SQLLanguage, string SQLVersion)
        {
            bool getSql;
            try
            {
                var installerName = baseLineLocalManager.SqlInstallerName(SQLVersion, SQLLanguage).ToUpper();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se obtuvo correctamente el nombre de instalador de SQL Server en el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se obtuvo nombre de instalador de SQL Server segun el código de idiona {2} en el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name, SQLLanguage), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                var filePath = Path.Combine(prog, UpdatesPath, installerName);


                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El directorio de actualizaciones no existia y se creo con éxito en el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                }

                getSql = InstallUtil.InstallerExists(filePath, "sql", true);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CHECK_SQL_SERVER, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, Resource.msgSQLErrorDownload);
            }
            return Ok(getSql);
        }

        /// <summary>
        /// Downloads the SSMS installer, retrying only when an exception is thrown. Once an attempt
        /// finishes without throwing, the loop breaks whether or not the file passed
        /// InstallerExists, and a file that failed the check is deleted. For example, with 3
        /// attempts and 3000 ms: throw, wait 3 s, throw, wait 3 s, throw, then status 409.
        /// </summary>
        [HttpPost, Route("downloadSSMSInstaller/{SQLLanguage}/{SQLVersion}")]
        public ActionResult downloadSSMSInstaller(string SQLLanguage, string SQLVersion)
        {
            string path = string.Empty;
            string installerFile = string.Empty;
            string responseMessage = string.Empty;
            var maxAttempts = 3;
            var timeToWait = 3000;
            var count = 0;

            // Starts null and is assigned on every pass through the loop. The final status check
            // reads whatever the last pass stored.
            ObjectResult val = null!;

            try
            {
                // TryParse writes 0 into the variable when parsing fails, so the defaults of 3
                // attempts and 3000 ms hold only when the settings parse to those values.
                int.TryParse(MaxDownloadAttempts, out maxAttempts);
                int.TryParse(MaxTimeToWait, out timeToWait);

                // Built the same way as in CheckForSSMSInstallerLocally. If this block throws,
                // installerFile and path stay empty and the loop still runs with them.
                installerFile = (SQLVersion + SQLLanguage + ".EXE").ToUpper();
                path = Path.Combine(prog, UpdatesPath, installerFile);

            }
            catch (Exception ex)
            {
                Guid tracking_1 = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }

            SQLController sQLController = new SQLController();

            //iteramos según la cantidad de intentos configurados
            do
            {
                try
                {
                    // DownloadSSMS receives only the file name. The result is then checked at the
                    // Program Files path built above, so the download must land there for the
                    // check to pass.
                    sQLController.DownloadSSMS(installerFile);
                    //revisamos si existe y respondemos en consecuencia
                    if (InstallUtil.InstallerExists(path, "sqlms", true))
                    {
                        responseMessage = Resource.msgSQLMSinstallerDownloaded;
                        val = StatusCode(200, responseMessage);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                    }
                    else
                    {
                        //borramos archivo
                        FileSystemUtil fs = new FileSystemUtil();
                        if (fs.FileExists(path))
                        {
                            fs.DeleteFile(path);
                        }
                        val = StatusCode(409, string.Empty);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador no se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                    }

                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1} en intento {2}", MethodBase.GetCurrentMethod().Name, GetType().Name, (count + 1)), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                    break;
                }
                catch (Exception ex)
                {
                    Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_DOWNLOAD_SSMS, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_DOWNLOAD_SSMS), Exception = ex, SeverityLevel = SeverityLevel.Error });
                    val = StatusCode(409, string.Empty);
                }

                count++;

                if (count < maxAttempts)
                {
                    Thread.Sleep(timeToWait);
                }

            }
            while (count < maxAttempts);

            //Comprobamos que todo terminó sin error
            if (val.StatusCode == 200)
            {
                return Json(responseMessage);
            }
            else
            {
                return StatusCode(409, Resource.msgSQLMSinstallerNotDownloaded);
            }
        }

        /// <summary>
        /// valorOriginal comes from the query string. If the manager throws, the percentage
        /// reported is 100, which callers cannot tell apart from a finished download.
        /// </summary>
        [HttpGet, Route("GetDownloadPercentage")]
        public JsonResult GetDownloadPercentage(int valorOriginal)
        {
            int porcentaje = 100;
            try
            {
                porcentaje = baseLineLocalManager.GetDownloadPercentage(valorOriginal);
            }
            catch 
            {
            }
            
            return Json(porcentaje);
        }

        /// <summary>
        /// Same retry pattern as downloadSSMSInstaller, with the file name taken from
        /// SqlInstallerName and the "sql" check. Only exceptions cause another attempt.
        /// </summary>
        [HttpPost, Route("DownloadSQLInstallerForNoProduct/{Product}/{Version}/{InstallType}/{SQLLanguage}/{SQLVersion}")]
        public ActionResult DownloadSQLInstallerForNoProduct(string Product, string Version, string InstallType, string SQLLanguage, string SQLVersion)
        {
            string path = string.Empty;
            string installerFile = string.Empty;
            string responseMessage = string.Empty;
            var maxAttempts = 3;
            var timeToWait = 3000;
            var count = 0;

            ObjectResult? val = null!;

            try
            {
                int.TryParse(MaxDownloadAttempts, out maxAttempts);
                int.TryParse(MaxTimeToWait, out timeToWait);

                installerFile = baseLineLocalManager.SqlInstallerName(SQLVersion, SQLLanguage).ToUpper();
                path = Path.Combine(prog, UpdatesPath, installerFile);

            }
            catch (Exception ex)
            {
                Guid tracking_1 = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }

            SQLController sQLController = new SQLController();

            //iteramos según la cantidad de intentos configurados
            do
            {
                try
                {
                    sQLController.DownloadSQL(installerFile);
                    //revisamos si existe y respondemos en consecuencia
                    if (InstallUtil.InstallerExists(path, "sql", true))
                    {
                        responseMessage = Resource.msgDownloadSqlSuccess;
                        val = StatusCode(200, responseMessage);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                    }
                    else
                    {
                        //borramos archivo
                        FileSystemUtil fs = new FileSystemUtil();
                        if (fs.FileExists(path))
                        {
                            fs.DeleteFile(path);
                        }
                        val = StatusCode(409, string.Empty);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador no se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                    }

                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1} en intento {2}", MethodBase.GetCurrentMethod().Name, GetType().Name, (count + 1)), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                    break;
                }
                catch (Exception ex)
                {
                    Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_DOWNLOAD_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_DOWNLOAD_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
                    val = StatusCode(409, string.Empty);
                }

                count++;

                if (count < maxAttempts)
                {
                    Thread.Sleep(timeToWait);
                }

            }
            while (count < maxAttempts);

            //Comprobamos que todo terminó sin error
            if (val.StatusCode == 200)
            {
                return Json(responseMessage);
            }
            else
            {
                return StatusCode(409, Resource.msgSQLErrorDownload);
            }
        }

        /// <summary>
        /// Reads the installed .NET Framework version as an integer and compares it with
        /// minNetFrameworkVersionAllowed. Exceptions return status 409 with a localized message
        /// instead of a bool.
        /// </summary>
        [HttpGet, Route("CheckNetFrameworkInstallerForUpdater")]
        public ActionResult CheckNetFrameworkInstallerForUpdater()
        {
            try
            {
                string netVersion = SQLUtil.GetNetVersion();
                int netVersionNumber = 0;
                int.TryParse(netVersion, out netVersionNumber);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                return Json(netVersionNumber >= minNetFrameworkVersionAllowed);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CHECK_NET_FRAMEWORK, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, Resource.msgCheckNetFrameworkUpdaterError);
            }
        }

        /// <summary>
        /// Returns a bool when the check runs. On an exception it returns a localized message
        /// string with status 200, so callers must handle both JSON types.
        /// </summary>
        [HttpPost, Route("CheckNetFwInstallerForNoProduct/{InstallerName}")]
        public JsonResult CheckNetFwInstallerForNoProduct(string InstallerName)
        {
            bool getNet;
            try
            {
                var path = Path.Combine(prog, UpdatesPath);
                var pathFile = Path.Combine(path, InstallerName);
                getNet = InstallUtil.InstallerExists(pathFile, "net-framework", true);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CHECK_NET_FRAMEWORK, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(Resource.msgNetFwErrorSearch);
            }
            return Json(getNet);
        }

        /// <summary>
        /// Same retry pattern as the SQL download. It uses the field NetFrameworkController and
        /// checks for InstallerName in the Program Files updates folder with the "net-framework"
        /// check.
        /// </summary>
        [HttpPost, Route("DownloadNetFwInstallerForNoProduct/{Product}/{Version}/{InstallType}/{InstallerName}")]
        public ActionResult DownloadNetFwInstallerForNoProduct(string Product, string Version, string InstallType, string InstallerName)
        {
            string path = string.Empty;
            string responseMessage = string.Empty;
            var maxAttempts = 3;
            var timeToWait = 3000;
            var count = 0;

            ObjectResult? val = null!;

            try
            {
                int.TryParse(MaxDownloadAttempts, out maxAttempts);
                int.TryParse(MaxTimeToWait, out timeToWait);

                path = Path.Combine(prog, UpdatesPath, InstallerName);

            }
            catch (Exception ex)
            {
                Guid tracking_1 = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }

            do
            {
                try
                {
                    netFrameworkController.DownloadNetFw(InstallerName);
                    //revisamos si existe y respondemos en consecuencia
                    if (InstallUtil.InstallerExists(path, "net-framework", true))
                    {
                        responseMessage = Resource.msgDownloadNetFwSuccess;
                        val = StatusCode(200, responseMessage);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                    }
                    else
                    {
                        //borramos archivo
                        FileSystemUtil fs = new FileSystemUtil();
                        if (fs.FileExists(path))
                        {
                            fs.DeleteFile(path);
                        }
                        val = StatusCode(409, string.Empty);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador no se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                    }

                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1} en intento {2}", MethodBase.GetCurrentMethod().Name, GetType().Name, (count + 1)), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                    break;
                }
                catch (Exception ex)
                {
                    Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_DOWNLOAD_NET_FRAMEWORK, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_DOWNLOAD_NET_FRAMEWORK), Exception = ex, SeverityLevel = SeverityLevel.Error });
                    val = StatusCode(409, string.Empty);
                }

                count++;

                if (count < maxAttempts)
                {
                    Thread.Sleep(timeToWait);
                }

            }
            while (count < maxAttempts);

            //Comprobamos que todo terminó sin error
            if (val.StatusCode == 200)
            {
                return Json(responseMessage);
            }
            else
            {
                return StatusCode(409, Resource.msgDownloadNetFwError);
            }
        }

        /// <summary>
        /// Reads the list that a non-install JsonInit stored under "scriptDiagnostic" and returns
        /// it sorted by InstallationOrder. A missing or mismatched session value fails here and
        /// returns a localized error string instead of a list.
        /// </summary>
        [HttpGet, Route("AppToInstall")]
        public JsonResult AppToInstall()
        {
            List<GetInstallationParams> request;
            JsonResult response;
            try
            {
                request = new List<GetInstallationParams>();
                request = JsonConvert.DeserializeObject<List<GetInstallationParams>>(HttpContext.Session.GetString("scriptDiagnostic"));
                request = request.OrderBy(x => x.InstallationOrder).ToList();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                response = Json(request);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                response = Json(Resource.msgAppLisToInstalltError);
            }
            return response;
        }

        /// <summary>
        /// Returns the manager's password check as JSON, or a localized error string on exception,
        /// so the response type depends on success.
        /// </summary>
        [HttpPost, Route("CheckPassword/{Password}/")]
        public JsonResult CheckPassword(string Password)
        {
            try
            {
                var isValidPassword = baseLineLocalManager.CheckSQLValidPassword(Password);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                return Json(isValidPassword);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(Resource.msgValidPassError);
            }
        }

        /// <summary>
        /// Starts from "exist". When the instance is not found, the manager's verdict is used:
        /// "exist" and "notexist" pass through unchanged, and any other value is treated as a
        /// resource key and localized. ResourceManager.GetString returns null for an unknown key,
        /// which is then sent as JSON null.
        /// </summary>
        [HttpGet, Route("SQLValidInstance/{Instance}")]
        public JsonResult SQLValidInstance(string Instance)
        {
            string instanceValid = "exist";
            try
            {
                var isInstanceExist = baseLineLocalManager.CheckSQLInstanceExist(Instance);

                if (!isInstanceExist) 
                {
                    instanceValid = baseLineLocalManager.CheckSQLInstanceIsValid(Instance);

                    if(instanceValid != "exist" && instanceValid != "notexist")
                    {
                        instanceValid = Resource.ResourceManager.GetString(instanceValid, CultureInfo.CurrentUICulture);
                    }
                }

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                return Json(instanceValid);
            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_VALIDATION_INSTANCE_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_VALIDATION_INSTANCE_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(Resource.msgValidSqlInstanceError);
            }
        }

        /// <summary>
        /// The password arrives as a raw JSON string body. Any exception counts as invalid
        /// characters and returns false.
        /// </summary>
        [HttpPost, Route("ValidCharacterInPassword")]
        public bool ValidCharacterInPassword([FromBody] string Password)
        {
            try
            {
                return baseLineLocalManager.ValidCharacterInPassword(Password);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return false;
            }
        }

        /// <summary>
        /// Any IP text containing "localhost" or "(local)" is accepted without further checking;
        /// for example, "localhost\SQLEXPRESS" returns true. Everything else is delegated to the
        /// manager, and exceptions give false.
        /// </summary>
        [HttpGet, Route("ValidaIP/{IP}")]
        public bool ValidaIP(string IP)
        {
            try
            {
                if (new string[] { "localhost", "(local)" }.Any(IP.Contains))
                {
                    return true;
                }

                return new BaseLineLocalManager().ValidaIP(IP);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the base install path, or a localized error string with status 200 on failure.
        /// </summary>
        [HttpGet, Route("PathProgramsBriteVex")]
        public JsonResult PathProgramsBriteVex()
        {
            string basePath = string.Empty;
            try
            {
                basePath = BritevexUtil.GetBritevexBasePath();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(Resource.msgGetPathError);
            }
            return Json(basePath);
        }

        /// <summary>
        /// Same pattern for the companies data path: a path on success, a localized error string on
        /// failure.
        /// </summary>
        [HttpGet, Route("PathEmpresas")]
        public JsonResult PathEmpresas()
        {
            string basePath = string.Empty;
            try
            {
                basePath = BritevexUtil.GetEmpresasPath();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(Resource.msgGetPathCompany);
            }
            return Json(basePath);
        }

        /// <summary>
        /// Returns the names of the local SQL instances, or a localized error string on failure.
        /// </summary>
        [HttpGet, Route("SQLInstances")]
        public JsonResult SQLInstances()
        {
            List<string> sqlInstances = new List<string>();
            try
            {
                sqlInstances = SQLUtil.GetSqlInstanceList();

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(Resource.msgGetSqlInstancesError);
            }
            return Json(sqlInstances);
        }

        /// <summary>
        /// Metodo usado desde API para obtener lista de instaladores de un producto en especifico
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpPost, Route("ProductInstallers")]
        public ActionResult ProductInstallers([FromBody] GetInstallProductConfiguration param)
        {
            // Surrounding spaces are trimmed from the SQL user, instance, password and server IP
            // for every system except hojaelectronica. Null and empty values pass through
            // unchanged, because Trim is called only on non-empty strings.
            if (param.System.ToLowerInvariant() != "hojaelectronica")
            {
                param.SqlUser = string.IsNullOrEmpty(param.SqlUser) ? param.SqlUser : param.SqlUser.Trim();
                param.SqlInstance = string.IsNullOrEmpty(param.SqlInstance) ? param.SqlInstance : param.SqlInstance.Trim();
                param.SqlPassword = string.IsNullOrEmpty(param.SqlPassword) ? param.SqlPassword : param.SqlPassword.Trim();
                param.IpServer = string.IsNullOrEmpty(param.IpServer) ? param.IpServer : param.IpServer.Trim();
            }

            GetInstallProductParam getInstallProductParam = new GetInstallProductParam();
            try
            {
                // The no-product manager builds the component list to install. On failure a
                // localized error string is returned instead of a GetInstallProductParam.
                getInstallProductParam = diagnosticNoProductManager.GetProductToInstall(param);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(Resource.msgGetComponentListError);
            }

            return Json(getInstallProductParam);
        }

        /// <summary>
        /// Checks whether the product zip is already in the updates folder. Componentes and SDK
        /// resolve their version id through the NoProducto route of the version service. Other
        /// systems use the manager's Update id. The path is system (lower case)\version with
        /// dashes\cti_system_versionwithoutdots.zip; for example, Nominas 12.1.0 gives
        /// nominas\12-1-0\cti_nominas_1210.zip.
        /// </summary>
        [HttpPost, Route("CheckInstaller/{System}/{Version}")]
        public JsonResult CheckInstaller(string System, string Version)
        {
            bool getInstaller;
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();

                Guid systemVersionId = baseLineLocalManager.GetSystemVersionId(System, Version, DiagnosticType.Update);
                string path = Path.Combine(prog, UpdatesPath);
                if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }

                // A case-sensitive substring test, so "Componentes i" also matches while
                // "componentes" does not.
                if (new List<string> { "Componentes", "SDK" }.Any(System.Contains))
                {
                    string urlVersion = ConfigUtil.Get("GetSystemVersionId") + System + "/" + Version + "/NoProducto";
                    string response = ServiceHelper.CallRestService(urlVersion, Common.RestMethod.GET);
                    systemVersionId = JsonConvert.DeserializeObject<Guid>(response);
                }

                path = Path.Combine(path, System.ToLowerInvariant(), Version.Replace(".", "-"), "cti_" + System.ToLowerInvariant() + "_" + Version.Replace(".", "") + ".zip");

                // The version id string is passed as the second InstallUtil argument, where the
                // other checks pass fixed names such as "sql". Any exception reports the installer
                // as missing.
                getInstaller = InstallUtil.InstallerExists(path, systemVersionId.ToString(), true);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                getInstaller = false;
            }
            return Json(getInstaller);
        }

        /// <summary>
        /// Downloads the product zip into the same layout CheckInstaller checks. Unlike the SQL and
        /// framework loops, a download that fails the check is deleted and retried, and only a
        /// passing check breaks out. The last attempt passes true to DownloadInstaller. For
        /// example, with 3 attempts the flags are false, false, true; with a single attempt
        /// (setting parsed to 0) the flag is true at once.
        /// </summary>
        [HttpPost, Route("DownloadProductInstaller/{Product}/{Version}/{InstallType}")]
        public ActionResult DownloadProductInstaller(string Product, string Version, string InstallType)
        {
            string responseMessage = string.Empty;
            var maxAttempts = 3;
            var timeToWait = 3000;
            var count = 0;

            ObjectResult? val = null!;

            try
            {
                int.TryParse(MaxDownloadAttempts, out maxAttempts);
                int.TryParse(MaxTimeToWait, out timeToWait);
            }
            catch (Exception ex)
            {
                Guid tracking_1 = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                responseMessage = Resource.msgDownloadProductError + " " + Product;

                return StatusCode(409, responseMessage);
            }
            BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
            FileSystemUtil fs = new FileSystemUtil();
            // The folder keeps Product's original casing while the zip name is lower-cased; for
            // example, Nominas 12.1.0 gives Nominas\12-1-0\cti_nominas_1210.zip.
            var pathInstaller = Path.Combine(prog, UpdatesPath, Product, Version.Replace(".", "-"), "cti_" + Product.ToLowerInvariant() + "_" + Version.Replace(".", "") + ".zip");
            Guid systemVersionId = default(Guid);

            if (new List<string> { "Componentes", "SDK" }.Any(Product.Contains))
            {
                string urlVersion = ConfigUtil.Get("GetSystemVersionId") + Product + "/" + Version + "/NoProducto";
                string response = ServiceHelper.CallRestService(urlVersion, Common.RestMethod.GET);
                var idVersion = JsonConvert.DeserializeObject<Guid>(response);
                systemVersionId = idVersion;
            }
            else
            {
                systemVersionId = baseLineLocalManager.GetSystemVersionId(Product, Version, DiagnosticType.Update);
            }

            // The stopwatch covers every attempt and the sleeps between them. On success, the
            // elapsed milliseconds are reported as processingTime in a Downloads event along with
            // the upper-cased product and the version.
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
                try
                {
                    BritevexUtil.DownloadInstaller(systemVersionId, pathInstaller, count + 1 < maxAttempts ? false : true);

                    if (InstallUtil.InstallerExists(pathInstaller, systemVersionId.ToString(), true))
                    {
                        responseMessage = Resource.msgDownloadProductSuccess;
                        val = StatusCode(200, responseMessage);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el método {0} de la clase {1} en el intento {2}", MethodBase.GetCurrentMethod().Name, GetType().Name, (count + 1)), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                        break;
                    }
                    else
                    {
                        //borramos archivo
                        if (fs.FileExists(pathInstaller))
                        {
                            fs.DeleteFile(pathInstaller);
                        }
                        val = StatusCode(409, string.Empty);

                        TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("El instalador no se descargó correctamente"), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
                    }
                }
                catch (Exception ex)
                {
                    responseMessage = Resource.msgDownloadProductError + " " + Product;
                    Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_DOWNLOAD_PRODUCT, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_DOWNLOAD_PRODUCT), Exception = ex, SeverityLevel = SeverityLevel.Error });

                    val = StatusCode(409, responseMessage);
                }

                count++;

                if (count < maxAttempts)
                {
                    Thread.Sleep(timeToWait);
                }

            }
            while (count < maxAttempts);

            // A run in which no attempt both downloaded the file and passed the check ends with
            // the generic download error and status 409.
            if (val.StatusCode == 200)
            {
                sw.Stop();

                var eventTelemetry = new EventTelemetry { Name = EventTracesType.Downloads.ToString(), Timestamp = DateTime.Now };
                eventTelemetry.Properties.Add("producto", Product.ToUpper());
                eventTelemetry.Properties.Add("version", Version);
                eventTelemetry.Metrics["processingTime"] = sw.Elapsed.TotalMilliseconds;

                TrackingUtil.TraceEvent(eventTelemetry, false, true, false);

                return Json(responseMessage);
            }
            else
            {
                return StatusCode(409, Resource.msgDownloadProductError);
            }
        }

        /// <summary>
        /// Refuses to install while any product with a numeric local version is in use. The message
        /// names the requested System and Version, not the product found in use. Errors during that
        /// check are ignored. It then gets the installer for System and runs it with the user's
        /// component list and SQL values. Success returns the localized message. Failure returns
        /// the localized or raw message with status 409.
        /// </summary>
        [HttpPost, Route("InstallProduct")]
        public ActionResult InstallProduct([FromBody] GetInstallProductParam getInstallProductParam)
        {
            BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
            var products = baseLineLocalManager.GetProductVersions();
            try
            {
                foreach (var prod in products)
                {
                    // Dots are removed before parsing; for example, "12.1.0" parses to 1210.
                    // Products whose local version is empty or not numeric are skipped.
                    var isNumberLocalVersionProd = Int32.TryParse(prod.VersionLocal.Replace(".", ""), out var localVersionProd);
                    if (!isNumberLocalVersionProd)
                    {
                        continue;
                    }

                    UpdaterManager updaterManager = new UpdaterManager();
                    var isProductInUse = updaterManager.IsSystemInUse(prod.Producto);
                    if (isProductInUse)
                    {
                        return StatusCode(409, Resource.strSystemInUse + getInstallProductParam.System + " " + getInstallProductParam.Version + ". " + Resource.strSystemInUse1);
                    }
                }
            }
            catch
            {
                // ignored
            }
            try
            {
                IInstaller installer = new InstallerFactory().GetInstaller(getInstallProductParam.System);
                if (installer == null)
                {
                    throw new Exception("No se pudo encontrar un instalador para el sistema seleccionado");
                }

                var installResult = installer.InstallProduct(getInstallProductParam.InstallProduct, getInstallProductParam.System, getInstallProductParam.Version, getInstallProductParam.SQLInstance, getInstallProductParam.SQLPassword);

                // installResult.Message is a resource key. On success it is looked up in the
                // current culture; on failure the raw key is sent when no resource matches.
                if (installResult.ExceptionId == Guid.Empty)
                {
                    var responseSuccess = Britevex.Diagnostic.WebApp.Properties.Resource.ResourceManager.GetString(installResult.Message, CultureInfo.CurrentCulture);
                    TrackingUtil.TrackTrace(new TraceTelemetry { Message = responseSuccess, Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                    return Json(responseSuccess);
                }
                var responseError = Britevex.Diagnostic.WebApp.Properties.Resource.ResourceManager.GetString(installResult.Message, CultureInfo.CurrentCulture);
                if (responseError != null)
                {
                    Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_PRODUCT, Message = responseError, Exception = new Exception(), SeverityLevel = SeverityLevel.Error });
                    return StatusCode(409, responseError);
                }
                else
                {
                    Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_PRODUCT, Message = installResult.Message, Exception = new Exception(), SeverityLevel = SeverityLevel.Error });
                    return StatusCode(409, installResult.Message);
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_PRODUCT, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_INSTALL_PRODUCT), Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(409, Resource.msgProductInstallationFail);
            }
        }

        /// <summary>
        /// Método que checa si existe comunicación exitosa hacia la bd
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpPost, Route("CheckSQLConnection")]
        public JsonResult CheckSQLConnection([FromBody] GetCheckSQLConnectionParams param)
        {
            // Unless omitUrlDecode is set, the password is URL-decoded first; for example,
            // "p%40ss" becomes "p@ss". The last argument to the manager is always false. Any
            // exception reports the connection as failed.
            bool response = false;
            try
            {
                if (!param.omitUrlDecode)
                {
                    param.Password = HttpUtility.UrlDecode(param.Password);
                }

                response = baseLineLocalManager.CheckSQLConnection(param.IpServer, param.Instance, param.User, param.Password, param.System, param.Data, param.InstallationType, false);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                return Json(response);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(response);
            }
        }

        /// <summary>
        /// Always checks the ComercialStartPro database. The manager's string, or an empty string
        /// on exception, is returned as JSON.
        /// </summary>
        [HttpPost, Route("CheckAccessDB")]
        public JsonResult CheckAccessDB()
        {
            string response = "";
            try
            {
                response = baseLineLocalManager.CheckAccessSQLDBComercialSP("ComercialStartPro");

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });

                return Json(response);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
                return Json(response);
            }
        }

        /// <summary>
        /// Returns false when the manager throws, the same as no response from the IP.
        /// </summary>
        [HttpGet, Route("CheckIpResponse/{IpServer}")]
        public JsonResult CheckIpResponse(string IpServer)
        {
            var response = false;
            try
            {
                response = baseLineLocalManager.CheckIpResponse(IpServer);

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }
            return Json(response);
        }

        /// <summary>
        /// Metodo para obtener las versiones de sql
        /// </summary>
        /// <param name="System"></param>
        /// <returns>Lista de sql</returns>
        [HttpGet, Route("SQLVersions/{System}")]
        public JsonResult SQLVersions(string System)
        {
            // Gets the latest released version of System, then the recommended SQL version for
            // this Windows version and that release. It lists the allowed SQL versions in
            // descending Name order and appends the localized "Recommended" word to each one whose
            // Name is contained in the recommended Name. For example, allowed "SQL Server 2019"
            // inside recommended "SQL Server 2019 Express" gets the suffix. On any exception the
            // list built so far, possibly empty, is returned.
            List<SqlVersion> baseLineSql = new List<SqlVersion>();
            try
            {
                string urlVersionLast = ConfigUtil.Get("GetLastVersion") + "/" + System;
                string responseVersionLast = ServiceHelper.CallRestService(urlVersionLast, Common.RestMethod.GET);
                var versionLast = JsonConvert.DeserializeObject<string>(responseVersionLast);

                string urlSql = ConfigUtil.Get("GetRecommendedSQL") + InstallUtilLite.GetWindowsVersion() + "/" + DiagnosticType.Update.ToString() + "/" + System + "/" + versionLast;
                string responseSql = ServiceHelper.CallRestService(urlSql, Common.RestMethod.GET);
                var gettedSQL = JsonConvert.DeserializeObject<SqlVersion>(responseSql);
                baseLineSql = baseLineLocalManager.SqlVersions(System, versionLast);
                baseLineSql = baseLineSql.OrderByDescending(x => x.Name).ToList();

                baseLineSql.ForEach(i =>
                {
                    if (gettedSQL.Name.Contains(i.Name))
                    {
                        i.Name = i.Name + " " + Resource.ResourceManager.GetString("Recommended", CultureInfo.CurrentCulture);
                    }
                });

                TrackingUtil.TrackTrace(new TraceTelemetry { Message = string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}", MethodBase.GetCurrentMethod().Name, GetType().Name), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }
            return Json(baseLineSql);
        }

        /// <summary>
        /// Returns an empty string when the manager throws.
        /// </summary>
        [HttpGet("PathProgramFilesVelrilor", Name = "PathProgramFilesVelrilor")]
        public JsonResult PathProgramFilesVelrilor()
        {
            string basePath = string.Empty;
            try
            {
                basePath = baseLineLocalManager.PathProgramFilesVelrilor();
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }

            return Json(basePath);
        }

        /// <summary>
        /// Same ExceptionId mapping as CanInstallComponents, except that a thrown exception returns
        /// status 500 rather than 409.
        /// </summary>
        [HttpGet, Route("CanInstallSqlInSpanish")]
        public ActionResult CanInstallSqlInSpanish()
        {
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                var response = baseLineLocalManager.CanInstallSqlInIspanish();

                if (response.ExceptionId == Guid.Empty)
                {
                    return Json(response.Data);
                }
                else
                {
                    return StatusCode(500, response.Message);
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(500, "");
            }
        }

        #endregion Internas

        /// <summary>
        /// Applies the culture through the manager with the same mapping: Data on success, status
        /// 500 with Message on a reported error, and status 500 with an empty body on an exception.
        /// </summary>
        [HttpGet, Route("ChangeDisplayLanguage/{culture}")]
        public ActionResult ChangeDisplayLanguage(string culture)
        {
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                var response = baseLineLocalManager.ChangeDisplayLanguage(culture);

                if (response.ExceptionId == Guid.Empty)
                {
                    return Json(response.Data);
                }
                else
                {
                    return StatusCode(500, response.Message);
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(500, "");
            }
        }

        /// <summary>
        /// Returns an empty string when the manager reports no path. Otherwise it prefixes the
        /// localized message and collapses every doubled backslash into one, so a path stored as
        /// C:\\Datos is shown as C:\Datos.
        /// </summary>
        [HttpGet, Route("IfGeneralesSQLExist/{instance}")]
        public ActionResult IfGeneralesSQLExist(string instance)
        {
            BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
            string response = String.Empty;
            try
            {
                var responseczb = baseLineLocalManager.IfGeneralesSQLExist(instance);
                var pathGenssCzb = responseczb.Data.ToString();

                if (pathGenssCzb != String.Empty)
                {
                    response = Resource.msgGeneralesSQL + " " + pathGenssCzb.Replace("\\\\", "\\");
                }
                return Json(response);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                return StatusCode(500, "");
            }
        }

        /// <summary>
        /// Returns the result of the antivirus check in AntivirusUtil, or false when that check
        /// throws.
        /// </summary>
        [HttpGet("AviraExists", Name = "AviraExists")]
        public bool AviraExist()
        {
            bool response = false;
            try
            {
                response = Common.Antivirus.AntivirusUtil.AviraExists();
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }
            return response;
        }

        /// <summary>
        /// Returns false when the manager throws, the same as no service pending.
        /// </summary>
        [HttpGet("OneServiceHasStatusPending", Name = "OneServiceHasStatusPending")]
        public bool OneServiceHasStatusPending()
        {
            bool response = false;
            try
            {
                response = baseLineLocalManager.OneServiceHasStatusPending();
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
            }
            return response;
        }

        /// <summary>
        /// Terminal installations pass without checking SQL. Note that the manager receives
        /// DiagnosticType, System, Version while the route orders them DiagnosticType, Version,
        /// System. Exceptions are rethrown, so callers get the framework's error response instead
        /// of false.
        /// </summary>
        [HttpGet, Route("ValidSQLVersionOnUpdateProduct/{DiagnosticType}/{Version}/{System}")]
        public bool ValidSQLVersionOnUpdateProduct(string DiagnosticType, string Version, string System)
        {
            bool response = false;
            try
            {
                IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(System);
                if (diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString() == "Terminal") { return true; }

                response = baseLineLocalManager.ValidSQLVersionOnUpdateProduct(DiagnosticType, System, Version);
            }
            catch
            {
                throw;
            }
            return response;
        }

        /// <summary>
        /// Upper-cases the manager's installer name. There is no try block here, so a manager
        /// exception reaches the framework.
        /// </summary>
        [HttpGet, Route("SQLInstallerName/{SQLLanguage}/{SQLVersion}/{Product}")]
        public JsonResult SQLInstallerName(string SQLLanguage, string SQLVersion, string Product)
        {
            string installerName = baseLineLocalManager.SqlInstallerName(SQLVersion, SQLLanguage).ToUpper();
            return Json(installerName);
        }

        /// <summary>
        /// Forwards a client-side event to telemetry. Exceptions are recorded with Critical
        /// severity and the client message wrapped in text; everything else becomes an information
        /// trace. It always returns true.
        /// </summary>
        [HttpPost("ElectronTracking", Name = "ElectronTracking")]
        public bool ElectronTracking([FromBody] GetElectronTrackingParam param)
        {
            if (param.IsException)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry { ProblemId = ExceptionsCatalog.ERR_GENERIC, Message = String.Format("Se generó la excepción {0} en Electron", param.Message), Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Critical });
            }
            else
            {
                TrackingUtil.TrackTrace(new TraceTelemetry { Message = param.Message, Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Information });
            }
            return true;
        }

        /// <summary>
        /// Exceptions from the connectivity check are rethrown, so only a completed check returns
        /// false.
        /// </summary>
        [HttpGet("ValidInternetConnection", Name = "ValidInternetConnection")]
        public bool ValidInternetConnection()
        {
            bool response = false;
            try
            {
                response = DataComputerUtil.InternetConectivity();
            }
            catch
            {
                throw;
            }
            return response;
        }

        /// <summary>
        /// Starts at true and stays true when the manager throws, so an error is treated as needing
        /// internet.
        /// </summary>
        [HttpGet, Route("InternetIsNecessary/{System}/{Version}/{DiagnosticType}/{Param}")]
        public bool InternetIsNecessary(string System, string Version, string DiagnosticType, string Param)
        {
            bool response = true;
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                response = baseLineLocalManager.InternetIsNecessary(System, Version, DiagnosticType, Param);
            }
            catch
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// Returns false when validation throws, the same as invalid properties files.
        /// </summary>
        [HttpGet, Route("ValidatePropertiesFiles")]
        public bool ValidatePropertiesFiles()
        {
            bool response = false;
            try
            {
                response = BritevexUtil.ValidatePropertiesFiles();
            }
            catch { }
            return response;
        }

        /// <summary>
        /// True only when the manager lists at least one installed system. Any exception returns
        /// false.
        /// </summary>
        [HttpGet, Route("ProductsIsInstalled")]
        public bool ProductsIsInstalled()
        {
            bool isInstalled = false;
            try
            {
                GetFullDataSystemResult systems = new BaseLineLocalManager().FullDataProductsInstalled();
                if (systems.SystemListResult.Count != 0)
                {
                    isInstalled = true;
                }
            }
            catch
            {
                return false;
            }
            return isInstalled;
        }

        /// <summary>
        /// Only the first installed system is used. Its diagnoser reads the current ADD data from
        /// the saci file. With no installed system, or on error, an empty GetADDSQLData is
        /// returned.
        /// </summary>
        [HttpGet, Route("GetCurrentADDData")]
        public JsonResult GetCurrentADDData()
        {
            GetADDSQLData result = new GetADDSQLData();
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
            
                var getString = baseLineLocalManager.FullDataProductsInstalled();
                var sistema = getString.SystemListResult.FirstOrDefault();

                if (sistema != null)
                {
                    IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(sistema.Name);
                    result = diagnoser.CurrentDataADDSaciFile(diagnoser);
                }
            }
            catch 
            {
                return Json(result);
            }
            return Json(result);
        }

        /// <summary>
        /// Returns the SSMS version list, or status 409 with the exception message.
        /// </summary>
        [HttpGet, Route("SQLMSVersions/")]
        public IActionResult SQLMSVersions()
        {
            List<GetBaseLineExternalProgramResult> result;
            try
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                result = baseLineLocalManager.ValidSQLMSVersionOnDownloadProduct();
            }
            catch(Exception ex)
            {
                return StatusCode(409, ex.Message);
            }
            return Ok(result);
        }

        /// <summary>
        /// Método para validar los prerequistos de la instalación del producto que se seleccionó en el diagnóstico
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpPost, Route("ValidatePrerequisitesInstallationProduct/")]
        public IActionResult ValidatePrerequisitesInstallationProduct([FromBody] ValidPrerequisitesInstallationProductParams parameters)
        {
            // Downloads the baseline for the selected system and version, loads the local baseline
            // by the returned SystemVersionId, and asks for SQL requirements with a new database
            // context. Item1 rows go to baseLine and Item2 to instalationParams. Any exception is
            // logged under the SQL connection error code, and the partly filled result is still
            // returned with status 200.
            ValidPrerequisitesInstallationProductResult validPrerequisites = new ValidPrerequisitesInstallationProductResult();
            try
            {
                var baseline = diagnosticNoProductManager.DownloadBaseline(parameters.System, parameters.Version, parameters.InstallationType);
                GetBaseLineResult getBaseLineResult = new GetBaseLineResult();
                getBaseLineResult = diagnosticNoProductManager.GetLocal(baseline.Item2.SystemVersionId);
                var context = new Storage.BritevexDiagnosticContext();
                var getRequeriments = diagnosticNoProductManager.GetRequirementsSQLAdapter(getBaseLineResult, context, parameters.InstallationType, parameters.System, parameters.Version);
                validPrerequisites.baseLine.AddRange(getRequeriments.Item1);
                validPrerequisites.instalationParams.AddRange(getRequeriments.Item2);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
            }

            return Ok(validPrerequisites);
        }

        /// <summary>
        /// Método para validar los prerequistos de la instalación del producto que se seleccionó adicionalmente en el diagnóstico
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        [HttpPost, Route("ValidateAdditionalProductPrerequisitesInstallationProduct/")]
        public IActionResult ValidateAdditionalProductPrerequisitesInstallationProduct([FromBody] ValidPrerequisitesInstallationProductParams parameters)
        {
            // Only the exact system name "Nominas" is checked. When .NET 3.5 is not enabled, a
            // netfx35 install entry with order 0 is added, so it sorts ahead of entries with
            // higher orders. Other systems get an empty successful response.
            var response = new Response<ValidPrerequisitesInstallationProductResult>();
            try
            {
                if (parameters.System == "Nominas")
                {
                    bool isNetFx35Enabled = BritevexUtil.IsEnabledNetFx35();
                    if (!isNetFx35Enabled)
                    {
                        var instalationParams = new List<GetInstallationParams>();

                        instalationParams.Add(new GetInstallationParams()
                        {
                            AppName = "netfx35",
                            InstallerName = "NETFX35",
                            subComponentName = null,
                            subComponentInstaller = null,
                            InstallationOrder = 0
                        });

                        response.data.instalationParams.AddRange(instalationParams);
                    }
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
                response.success = false;
            }

            return Ok(response);
        }

        /// <summary>
        /// Método para validar si el servicepack puede instalarse dependiendo de la version instalada.
        /// </summary>
        /// <param name="productsName"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        [HttpGet, Route("IsServicePackInstallable/")]
        public IActionResult IsServicePackInstallable(string productsName, string version)
        {
            // productsName is a comma-separated list of entries in the form Name|Version. Entries
            // whose text does not contain one of the six supported product names (case-sensitive)
            // are skipped. An entry without "|" makes productname[1] throw, which stops the loop
            // and returns only the products already added.
            var response = new List<GetFullDataSystemResult.FullDataSystemResult>();
            try
            {
                var listProductsName = productsName.Split(",").Where(x => new string[] { "Contabilidad", "Bancos", "Comercial", "ComercialStartPro", "Nominas", "FacturaElectronica" }.Any(x.Contains)).ToArray();
                foreach (var product in listProductsName)
                {
                    var productname = product.Split("|");

                    var baseLineManager = new BaseLineLocalManager();

                    (bool, GetFullDataSystemResult.FullDataSystemResult) spVersionValid;
                    // With an empty version, the installed product is checked. If a service pack
                    // applies, SpString is taken from the not-installed check run against the
                    // installed version. With a version given, that version is checked directly.
                    // For example, "Nominas|" checks the installed Nominas, while
                    // "Comercial|12.1.0" checks release 12.1.0.
                    if (string.IsNullOrWhiteSpace(productname[1]))
                    {
                        spVersionValid = baseLineManager.IsServicePackInstallable(productname[0]);

                        if (spVersionValid.Item1)
                        {
                            var standarVersion = baseLineManager.IsServicePackInstallableInNotInstalledVersion(productname[0], spVersionValid.Item2.Version);

                            spVersionValid.Item2.SpString = standarVersion.Item2.SpString;
                        }

                    }
                    else
                    {
                        spVersionValid = baseLineManager.IsServicePackInstallableInNotInstalledVersion(productname[0], productname[1]);

                    }

                    if (spVersionValid.Item1)
                    {
                        response.Add(spVersionValid.Item2);
                    }
                }
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
            }

            return Ok(response);
        }

        /// <summary>
        /// Returns false when the manager throws, the same as no database access from that IP.
        /// </summary>
        [HttpGet, Route("DatabaseAccessExists/{Ip}")]
        public bool DatabaseAccessExists(string Ip)
        {
            bool response = false;
            try
            {
                response = baseLineLocalManager.DataBaseAccessExists(Ip);
            }
            catch (Exception ex)
            {
                Guid tracking = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER, Message = ExceptionsCatalog.getErrorCodeMessage(ExceptionsCatalog.ERR_CONNECT_TO_SQL_SERVER), Exception = ex, SeverityLevel = SeverityLevel.Error });
            }
            return response;
        }

        /// <summary>
        /// Método para restaurar copiar la key antes de descargar los instaladores 
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("RestartRegistryUpdate/")]
        public bool RestartRegistryUpdate()
        {
            // Always returns true. There is no try block, so a manager exception reaches the
            // framework as an error response.
            Response<string> response = new Response<string>();
            var baseLineManager = new BaseLineLocalManager();
            baseLineManager.RestartRegistryUpdate();

            return true;
        }

        /// <summary>
        /// Método para obtener la configuración de descargas
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("GetDownloadMode/")]
        public IActionResult GetDownloadMode()
        {
            // Wraps the manager's download settings. An exception returns status 409 with its
            // message.
            var getDownloadMode = new GetDownloadMode();
            try
            {
                var baseLineManager = new BaseLineLocalManager();
                getDownloadMode.downloadDatas = baseLineManager.DownloadMode();
            }
            catch (Exception ex)
            {
                return StatusCode(409, ex.Message);
            }

            return Ok(getDownloadMode);
        }

        /// <summary>
        /// Método para guardar la configuración de descargas
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [HttpPost, Route("SaveDownloadSettings")]
        public ActionResult SaveDownloadSettings([FromBody] GetDownloadMode.DownloadData param)
        {
            // Returns the manager's save result, or status 409 with the exception message.
            bool save = true;
            try
            {
                var baseLineManager = new BaseLineLocalManager();
                save = baseLineManager.SaveDonwloadSettings(param);
            }
            catch (Exception ex)
            {
                return StatusCode(409, ex.Message);
            }

            return Ok(save);
        }

        /// <summary>
        /// Método para obtener si se está descargando un instalador
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("IsDownloadingProcess")]
        public IActionResult IsDownloadingProcess()
        {
            // Reports whether the manager sees a download in progress, or status 409 with the
            // exception message.
            bool isDowloading = false;
            try
            {
                var baseLineManager = new BaseLineLocalManager();
                isDowloading = baseLineManager.IsDownloading();
            }
            catch (Exception ex)
            {
                return StatusCode(409, ex.Message);
            }

            return Ok(isDowloading);
        }

        /// <summary>
        /// Método para guardar los datos de telemetria que fueron enviados por el usuario final.
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        [HttpPost, Route("SaveEndUserDatas")]
        public ActionResult SaveEndUserDatas([FromBody] GetDataFromEndUser Data)
        {
            // Only Data.AllData is passed on to the manager. An exception returns status 409 with
            // its message.
            bool response = false;
            try
            {
                var baseLineManager = new BaseLineLocalManager();
                response = baseLineManager.SaveEndUserDatas(Data.AllData);
            }
            catch (Exception ex)
            {
                return StatusCode(409, ex.Message);
            }

            return Ok(response);
        }

        /// <summary>
        /// Método para obtener si hay una nueva versión del conector
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("ExistsNewConectorVersion")]
        public bool ExistsNewConectorVersion()
        {
            // No try block: an exception from ConectorManager reaches the framework instead of
            // returning false.
            var conector = new ConectorManager();
            return conector.ExistsNewVersion();
        }

        /// <summary>
        /// Método para respaldar la carpeta del conector
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("BackUpConectorFolder")]
        public bool BackUpConectorFolder()
        {
            // Always returns true after the backup call. A failure surfaces only as an exception
            // from BackUpFolder.
            var conector = new ConectorManager();
            conector.BackUpFolder();
            return true;
        }

        /// <summary>
        /// Método para obtener si el instalador del producto ya fue descargado
        /// </summary>
        /// <param name="System"></param>
        /// <param name="Version"></param>
        /// <returns></returns>
        [HttpGet, Route("ExistsInstaller")]
        public Response<bool> ExistsInstaller(string System, string Version)
        {
            // System and Version come from the query string. The manager's downloaded-installer
            // check is wrapped in Response<bool>. There is no try block, so exceptions propagate.
            var response = new Response<bool> { data = baseLineLocalManager.IsDownloadedInstaller(System, Version) };
            return response;
        }
    }
}
