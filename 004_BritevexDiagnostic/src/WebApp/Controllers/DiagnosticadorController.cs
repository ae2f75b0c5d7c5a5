/*
 * Serves the diagnostic web UI and its JSON endpoints. It reports machine data, works out which
 * configured products are installed by reading the Windows registry, and looks up their versions,
 * install types, SQL instances, database sizes and available updates. It also checks remote
 * machines by calling the /Diagnosticador routes on them. The constructor fills SystemList from
 * configuration and reads the version service base URL; the registry lookups and the version
 * report then work from that list. Most actions catch their exceptions and answer with a default
 * or partial result, a failure flag or an error status, and many log the exception through
 * TrackingUtil.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Core;
using Britevex.Diagnostic.Core.DiagnoserFactory;
using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;
using Britevex.Diagnostic.Core.Diagnostic;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Tracking;
using Britevex.Diagnostic.WebApp.Properties;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using static Britevex.Diagnostic.Schema.Params_Results.GetFullDataSystemResult;
using static Britevex.Diagnostic.Schema.Params_Results.GetSystemListResult;

namespace Britevex.Diagnostic.WebApp.Controllers {
    public class DiagnosticadorController : Controller {
        /// <summary>
        /// Composite format for logged exception messages: {0} is the exception message, {1} the
        /// method name and {2} the class name. The static GetProductVersionAndInstallType passes an
        /// empty string for {2}, since it has no instance.
        /// </summary>
        private const string GenericExceptionMessage = "Se generó la excepción {0} en el método {1} de la clase {2}";

        /// <summary>
        /// Configured systems, filtered to IsProduct entries. GetSystemProduct rewrites one entry
        /// in place, so that change lasts for the rest of this instance's life. If the constructor
        /// fails before this is assigned it stays null, and the methods that read it then fall into
        /// their catch blocks.
        /// </summary>
        private List<SystemResult> SystemList;
        /// <summary>
        /// Base URL for the version web service. GetAllVersion appends its Type argument directly
        /// to this string and adds no separator.
        /// </summary>
        private string GetAllVersions;
        
        /// <summary>
        /// Fills SystemList and GetAllVersions, then scans the installed products to send one
        /// telemetry event listing them. Any exception is written to trace and console and then
        /// swallowed, so the controller is still built with whatever fields were set before the
        /// failure.
        /// </summary>
        public DiagnosticadorController() {
            try
            {
                System.Diagnostics.Trace.WriteLine($"static controller ----------------");
                //Obtain SystemList from JSON Data
                var SystemListData = JsonConvert.SerializeObject(ConfigUtil.GetObject("SystemList"));
                SystemList = JsonConvert.DeserializeObject<List<SystemResult>>(SystemListData.ToString());

                // Only entries flagged IsProduct are kept, and every later registry lookup works
                // from this filtered list.
                SystemList = (SystemList.Where(x => x.IsProduct)).ToList();
                Console.WriteLine("SystemList " + SystemList.Count);

                // A 32-bit Windows has no WOW6432Node redirection level, so that segment is
                // removed from each subkey path; for example, SOFTWARE\\WOW6432Node\\X becomes
                // SOFTWARE\\X. Entries with a null or empty regSKey are left unchanged.
                if (!Environment.Is64BitOperatingSystem) {
                    SystemList.Where(p => p != null).ToList().ForEach(x => {
                        if (!string.IsNullOrEmpty(x.regSKey)) {
                            x.regSKey = x.regSKey.Replace("WOW6432Node\\", "");
                        }
                    });
                }

                Console.WriteLine("Before GetAllVersion");

                GetAllVersions = ConfigUtil.Get("GetAllVersion");

                Console.WriteLine("GetAllVersion");

                //Tracking - apertura de app
                EventTelemetry telemetryInit = new EventTelemetry() {
                    Name = EventTracesType.InitialPage.ToString(),
                    Timestamp = DateTime.Now
                };

                Console.WriteLine("Telemetry");

                // getInstaledProducts only checks that each product's registry value exists. Each
                // product it finds is then resolved to a version and install type.
                List<SystemResult> getProductList = getInstaledProducts();
                Console.WriteLine("GetInstalledProducts");
                string productList = string.Empty;

                foreach (var oneProduct in getProductList) {
                    Console.WriteLine("oneproduct" + oneProduct.Description);
                    GetDataInstallResult installInfo = GetProductVersionAndInstallType(oneProduct.Description);
                    // Builds a pipe-separated list of Description-Version-InstallType, so two
                    // products give "A-1.0-T1|B-2.0-T2". GetProductVersionAndInstallType always
                    // returns an object, so a product whose lookup failed appears with that
                    // object's default fields, such as "A--" when both are null.
                    productList += (String.IsNullOrEmpty(productList) ? "" : "|") + String.Format("{0}-{1}-{2}", oneProduct.Description, installInfo?.Version, installInfo?.InstallType);
                }
                telemetryInit.Properties.Add("productosInstalados", productList);
                TrackingUtil.TraceEvent(telemetryInit, true, true, false);
                //End Tracking

            } catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex.ToString());
                System.Console.WriteLine(ex.ToString());
            }
        }

        
        /// <summary>
        /// Renders the main view after filling ViewData with machine data. It also sends a
        /// telemetry event with the same data plus the SQL Server version and the database sizes. A
        /// failure still returns the view, carrying whatever ViewData had been added before the
        /// exception.
        /// </summary>
        public ActionResult Diagnosticador() {
            try
            {
                System.Diagnostics.Trace.WriteLine($"Diagnosticador view");
                Stopwatch stopwatch = Stopwatch.StartNew();
                ComputerData computerDataCompleteInfo = null;

                // GetComputerID is called twice in this method: this first value goes into
                // ViewData, and the second one goes into telemetry.
                string UUIDComputer = ComputerUtil.GetComputerID(); //Localhost


                #region Diagnosticador Information

                computerDataCompleteInfo = DataComputerUtil.GetDataComputer();

                string UUID = ComputerUtil.GetComputerID();

                // A null result from GetDataComputer is replaced by an empty object so that the
                // property reads below cannot throw. Its null fields then show as N/A.
                if (computerDataCompleteInfo == null) {
                    computerDataCompleteInfo = new ComputerData();
                }

                // When the antivirus value is null or equals one of the two resource key names, it
                // is swapped for the matching localized message. The second check runs after the
                // first, and a value already replaced by the first check does not match it.
                if (computerDataCompleteInfo.AntivirusProduct == null || computerDataCompleteInfo.AntivirusProduct == "msgUnableToDisplayAntivirusInfo") {
                    computerDataCompleteInfo.AntivirusProduct = Resource.msgUnableToDisplayAntivirusInfo;
                }

                if (computerDataCompleteInfo.AntivirusProduct == "msgNoDataAntivirus") {
                    computerDataCompleteInfo.AntivirusProduct = Resource.msgNoDataAntivirus;
                }


                // ViewData.Add throws on a duplicate key, and each key is added only once here.
                // Null fields are shown as N/A.
                ViewData.Add("dataHostName", computerDataCompleteInfo.HostName ?? "N/A");
                ViewData.Add("dataFireWall", computerDataCompleteInfo.Firewall ?? "N/A");
                ViewData.Add("dataInternetAccess", computerDataCompleteInfo.InternetAccess ?? "N/A");
                ViewData.Add("dataIP", computerDataCompleteInfo.IP ?? "N/A");
                ViewData.Add("dataWindowsVersion", computerDataCompleteInfo.WindowsVersion ?? "N/A");
                ViewData.Add("dataAntivirusProduct", computerDataCompleteInfo.AntivirusProduct ?? "N/A");
                ViewData.Add("dataUUID", UUIDComputer ?? "N/A");
                #endregion
                // Sets the resource culture from the current UI culture, which affects the
                // Resource lookups made after this line.
                Resource.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

                // The stopwatch is stopped before the database size lookup, so processingTime
                // covers only the machine data collection and the ViewData setup.
                stopwatch.Stop();
                EventTelemetry telemetry = new EventTelemetry() {
                    Name = EventTracesType.DiagnosticResult.ToString(),
                    Timestamp = DateTime.Now
                };

                telemetry.Properties["dataHostName"] = computerDataCompleteInfo.HostName ?? "N/A";
                telemetry.Properties["dataFireWall"] = computerDataCompleteInfo.Firewall ?? "N/A";
                telemetry.Properties["dataInternetAccess"] = computerDataCompleteInfo.InternetAccess ?? "N/A";
                telemetry.Properties["dataIP"] = computerDataCompleteInfo.IP ?? "N/A";
                telemetry.Properties["dataWindowsVersion"] = computerDataCompleteInfo.WindowsVersion ?? "N/A";
                telemetry.Properties["dataAntivirusProduct"] = computerDataCompleteInfo.AntivirusProduct ?? "N/A";
                telemetry.Properties["dataUUID"] = UUID ?? "N/A";
                // The property keys are read by whatever consumes this event, so a renamed key
                // splits the data between the old and new names.
                telemetry.Properties["sqlServerVerion"] = computerDataCompleteInfo.SQLServerVersion ?? "N/A";

                telemetry.Metrics["processingTime"] = stopwatch.Elapsed.TotalMilliseconds;

                // Database size reporting is best effort. Any exception in this block is
                // swallowed, and the event is still sent without sqlServerSize.
                try {
                    Dictionary<string, string> sqlServerSizeDictionary = obtainProductsDatabaseSize();
                    string sqlServerSizeInfo = "";

                    foreach (KeyValuePair<string, string> sqlElement in sqlServerSizeDictionary) {
                        // Joins the dictionary values with commas, for example "I1: 120 (P1), I2:
                        // N/A (P2)". The keys are not used because each value already starts with
                        // its instance name.
                        sqlServerSizeInfo += (String.IsNullOrEmpty(sqlServerSizeInfo) ? "" : ", ") + sqlElement.Value;
                    }

                    telemetry.Properties["sqlServerSize"] = sqlServerSizeInfo ?? "N/A";
                } catch { }
                

                TrackingUtil.TraceEvent(telemetry, false, true, true);


                return View();
            } catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                System.Diagnostics.Trace.Write(ex.ToString());
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
                return View();
            }
        }

        public JsonResult GetSystemProduct() {
            // Returns JSON copies of the configured products that pass two tests: the registry
            // value named by regSKey and regValue exists, and an uninstall subkey is found by
            // DisplayName. On an exception, the list collected so far is returned.
            List<SystemResult> result = new List<SystemResult>();

            try {
                RegistryUtil RU = new RegistryUtil();

                foreach (SystemResult oneSystem in SystemList) {
                    string systemNameAux = oneSystem.Description;

                    // The special-cased system is checked through its uninstall entry. Its regSKey
                    // and regValue in the shared SystemList are overwritten with that key and
                    // DisplayVersion, and the DisplayName searched for becomes the installed
                    // display name. Because the shared entry itself changes, later calls on this
                    // instance see the rewritten values.
                    if (systemNameAux.Equals("ComercialStartPro")) {
                        //En caso de que el sistema sea un SPRO modificamos valores en arreglos de systemlist 
                        oneSystem.regSKey = (Environment.Is64BitOperatingSystem ? "SOFTWARE\\WOW6432Node\\" : "SOFTWARE\\") + "Microsoft\\Windows\\CurrentVersion\\Uninstall\\BriteVex Comercial Start / Pro";
                        oneSystem.regValue = "DisplayVersion";
                        systemNameAux = "BriteVex Comercial Start / Pro";
                    }

                    // Both checks must pass. The uninstall lookup is given DisplayName and the
                    // name, and an empty result skips the product even though its registry value
                    // exists.
                    if (RU.RegistryValueExists(Microsoft.Win32.Registry.LocalMachine, oneSystem.regSKey, oneSystem.regValue)) {
                        string uninstallKey = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

                        // The 32-bit registry has no WOW6432Node level, so the plain Uninstall key
                        // is used there.
                        if (!Environment.Is64BitOperatingSystem) {
                            uninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
                        }

                        //Al final de esta ruta nos quedamos únicamente con las carpetas que representan el
                        //nombre instalado de cada producto
                        var subKeyName = RU.GetRouteSubkeyFromSubKey(Microsoft.Win32.Registry.LocalMachine, uninstallKey, "DisplayName", systemNameAux);

                        if (string.IsNullOrEmpty(subKeyName)) {
                            continue;
                        }

                        // A new object holding five copied fields is added, not the SystemList
                        // entry itself; other SystemResult fields, IsProduct among them, keep
                        // their defaults.
                        result.Add(new SystemResult {
                            Description = oneSystem.Description,
                            DisplayAs = oneSystem.DisplayAs,
                            regKey = oneSystem.regKey,
                            regSKey = oneSystem.regSKey,
                            regValue = oneSystem.regValue
                        });
                    }
                }
            } catch (Exception ex) {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }

            return Json(result);
        }

        /// <summary>
        /// Obtiene un listado de los sistemas britevex que no están instalados localmente
        /// </summary>
        /// <returns> JSON </returns>
        public JsonResult GetSystemNoProduct() {
            // Returns the configured products judged not installed, excluding entries whose
            // Description contains the spreadsheet literal. On an exception, the items found so
            // far are returned.
            List<SystemResult> result = new List<SystemResult>();

            try {
                // This assignment copies only the reference. The filter below builds a new list,
                // but that list still holds the same SystemResult objects as SystemList. The
                // filter lowercases each Description and drops any that contain the literal.
                var SystemListClone = SystemList;
                //Eliminates Hoja Electronica values
                SystemListClone = SystemListClone.Where(x => !x.Description.ToLowerInvariant().Contains("hojaelectronica")).ToList();

                //Clone the objects through JSON
                var data = JsonConvert.SerializeObject(SystemListClone);
                // The JSON round trip creates independent objects, so the regSKey and regValue
                // rewrites in the loop never touch the shared SystemList.
                List<SystemResult> SystemListClone2 = JsonConvert.DeserializeObject<List<SystemResult>>(data.ToString());


                RegistryUtil RU = new RegistryUtil();

                foreach (SystemResult oneSystem in SystemListClone2) {
                    // The uninstall key is chosen for each item: the WOW6432Node path on 64-bit
                    // Windows and the plain path on 32-bit.
                    string uninstallKey = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
                    string subKeyName = string.Empty;

                    if (!Environment.Is64BitOperatingSystem) {
                        uninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
                    }

                    string systemName = oneSystem.Description;

                    // For the special-cased system, its uninstall entry and DisplayName are
                    // checked, and the subkey is searched by its display name. Every other system
                    // is searched with its own regValue and its Description.
                    if (systemName.Equals("ComercialStartPro")) {
                        //En caso de que el sistema sea un SPRO modificamos valores en arreglos de systemlist 
                        oneSystem.regSKey = uninstallKey + "\\BriteVex Comercial Start / Pro";
                        oneSystem.regValue = "DisplayName";
                        systemName = "BriteVex Comercial Start / Pro";
                        subKeyName = RU.GetRouteSubkeyFromSubKey(Microsoft.Win32.Registry.LocalMachine, uninstallKey, oneSystem.regValue, systemName);

                        if (string.IsNullOrEmpty(subKeyName)) {
                            subKeyName = RU.GetRouteSubkeyFromSubKey(Microsoft.Win32.Registry.LocalMachine, uninstallKey, oneSystem.regValue, systemName);
                        }
                    } else {
                        subKeyName = RU.GetRouteSubkeyFromSubKey(Microsoft.Win32.Registry.LocalMachine, uninstallKey, oneSystem.regValue, oneSystem.Description);
                    }

                    //En caso de que el regsubkey regrese nulo, significa que no hay ninguna instalación en la ruta establecida para el sistema.
                    //En esos casos consideramos que no está instalado en el sistema.
                    if (!RU.RegistryValueExists(Microsoft.Win32.Registry.LocalMachine, oneSystem.regSKey, oneSystem.regValue)
                        || string.IsNullOrEmpty(subKeyName)) {

                        // An item counts as not installed when its registry value is missing or no
                        // uninstall subkey matched. For example, a present value with no matching
                        // subkey is still listed here.
                        result.Add(new SystemResult {
                            Description = oneSystem.Description,
                            DisplayAs = oneSystem.DisplayAs,
                            regKey = oneSystem.regKey,
                            regSKey = oneSystem.regSKey,
                            regValue = oneSystem.regValue
                        });
                    }
                }
            } catch (Exception ex) {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }

            JsonResult jsonResponse = Json(result);
            return jsonResponse;
        }
        /// <summary>
        /// Obtiene la version y el tipo de instalcion de un sistema
        /// </summary>
        /// <returns> Objeto </returns>
        public JsonResult GetVersionAndInstallType(string system) {
            // Returns the version and install type of one system as JSON. On any exception, the
            // empty GetDataInstallResult created here is returned.
            GetDataInstallResult result = new GetDataInstallResult();

            try {
                //Obtiene información sobre la instalación del sistema, para obtener la ruta donde se ha instalado
                SystemResult productInstall = new SystemResult();
                productInstall = InstallUtil.PathProductConfig(system);

                string version = null;

                // The literal is compared case-insensitively. For it, DisplayVersion is read from
                // the plain Uninstall key under the entry whose DisplayName equals a fixed name,
                // instead of going through InstallUtil.
                if (system.ToLowerInvariant() == "hojaelectronica") {
                    RegistryUtil RU = new RegistryUtil();
                    version = RU.GetValueFromSubKey(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall", "DisplayVersion", "DisplayName", "Hoja Electrónica");
                } else {
                    // The display name is mapped back to the internal key that InstallUtil and the
                    // diagnoser factory use. The factory call below also receives this mapped
                    // name.
                    if (system.Equals("BriteVex Comercial Start / Pro")) {
                        system = "ComercialStartPro";
                    }
                    version = InstallUtil.GetInstalledVersion(system);
                }


                IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(system);

                // The install type is requested only when the version is not the empty string; an
                // empty version gives the localized not-installed text.
                result = new GetDataInstallResult() {
                    Version = version,
                    InstallType = (version != string.Empty) ? diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString() : Resource.NotInstalled
                };
            } catch (Exception ex) {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });

            }

            return Json(result);
        }
        /// <summary>
        /// Obtiene todas las nuevas versions de BriteVex
        /// </summary>
        /// <returns> List </returns>
        public ActionResult GetAllVersion(string Type) {
            // Calls the version service at GetAllVersions + Type and keeps entries whose Name
            // contains any of six fixed names, so a longer name containing one of them also
            // passes. It then returns them newest first. An empty filtered list returns HTTP 500
            // with the connection error message, and an exception returns whatever result held at
            // that point.
            List<SystemVersionResult> result = new List<SystemVersionResult>();

            try {
                //Llamada servicio web para obtener las ultimas versiones de cada producto
                string serviceUrl = GetAllVersions + Type;
                string serviceResults = ServiceHelper.CallRestService(serviceUrl, RestMethod.GET);
                result = JsonConvert.DeserializeObject<List<SystemVersionResult>>(serviceResults);
                result = (from x in result where new[] { "Contabilidad", "Bancos", "Comercial", "ComercialStartPro", "Nominas", "FacturaElectronica" }.Any(x.Name.Contains) select x).ToList();
                //En caso de que la lista venga en 0 es porque la consulta fue incorrecta
                if (result.Count == 0) {
                    return StatusCode(500, Resource.msgErrorWebServerConnection);
                }


                //Aumenta un nuevo cambo llamado Index con el número limpio de Version
                result.ForEach(x => {
                    // Index is the version with its dots removed, so 12.1.3 becomes 1213. The
                    // ordering that follows pads each dot-separated part to ten digits and
                    // compares ordinally. This puts 10.2 (0000000010.0000000002) ahead of 9.11
                    // (0000000009.0000000011), which plain string order would reverse.
                    string finalValue = x.Version.Replace(".", "").ToString();
                    x.Index = finalValue;
                });

                //La liusrta de resultados debe viajar ordena en base a la versión más reciente al frente
                result = result.OrderByDescending(x => string.Join(".", x.Version.Split('.').Select(p => p.PadLeft(10, '0'))), StringComparer.Ordinal).ToList();

            } catch (Exception ex) {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }
            return Json(result);
        }
        /// <summary>
        /// Obtiene el estado de la conección a internet
        /// </summary>
        /// <returns> string </returns>
        public JsonResult GetInternetConnectionStatus() {
            // Returns "Si" or "No" from the connectivity check, or an empty string when the check
            // throws.
            string result = string.Empty;
            try {
                result = DataComputerUtil.InternetConectivity() ? "Si" : "No";

            } catch (Exception ex) {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });

            }

            return Json(result);
        }

        /// <summary>
        /// Only POST requests are mapped to this action. It calls DiagnosticManager outside any try
        /// block, so exceptions from that call reach the framework.
        /// </summary>
        [HttpPost]
        public bool ValidWindowsVersion() {
            DiagnosticManager manager = new DiagnosticManager();

            return manager.ValidWindowsVersion();
        }

        /// <summary>
        /// Obtiene la version y el tipo de instalcion de un sistema
        /// </summary>
        /// <returns> Objeto </returns>
        public static GetDataInstallResult GetProductVersionAndInstallType(string system)
        {
            // Works like GetVersionAndInstallType but has no name special cases, and it is called
            // from the constructor. The result is never null: it starts as a new object and is
            // replaced only by another new one.
            GetDataInstallResult result = new GetDataInstallResult();

            try
            {
                //Obtiene información sobre la instalación del sistema, para obtener la ruta donde se ha instalado
                SystemResult productInstall = new SystemResult();
                productInstall = InstallUtil.PathProductConfig(system);
                string version = InstallUtil.GetInstalledVersion(system);
                IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(system);

                result = new GetDataInstallResult()
                {
                    Version = version,
                    InstallType = (version != string.Empty) ? diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString() : Resource.NotInstalled
                };
            }
            catch (Exception ex)
            {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, string.Empty),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });

            }

            return result;
        }

        public IActionResult GetSystemProductVersion()
        {
            // Returns the installed products' version report with HTTP 200, or an empty list on
            // failure. ValidateSKDRemoteLocation and ValidateComercialSPRemoteLocation call this
            // route on other machines and deserialize its body as a list of
            // GetDataInstallProductVersionResult.
            List<GetDataInstallProductVersionResult> result = new List<GetDataInstallProductVersionResult>();

            try
            {
                result = GetDataSystemProductVersion();

            }
            catch (Exception ex)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }
            return Ok(result);
        }

        /// <summary>
        /// Pairs each installed product name with its SQL instance. FullDataProductsInstalled runs
        /// before the try, so its exceptions go to the caller. A failed instance lookup leaves only
        /// that product's SQLInstance null.
        /// </summary>
        private List<ProductInstance> GetProductInstance() {
            List<ProductInstance> result = new List<ProductInstance>();
            GetFullDataSystemResult fullDataProduct = new BaseLineLocalManager().FullDataProductsInstalled();

            BaseLineLocalManager baselineLocalManager = new BaseLineLocalManager();

            try {
                
                for (int i = 0; i < fullDataProduct.SystemListResult.Count; i++) {
                    FullDataSystemResult oneProduct = fullDataProduct.SystemListResult[i];

                    GetSQLInstanceResult result2 = null;
                    try {
                        result2 = baselineLocalManager.GetProductSQLInstance(oneProduct.Name);
                    } catch (Exception) { }

                    
                    ProductInstance productInstance = new ProductInstance() {
                        Product = oneProduct.Name,
                        SQLInstance = result2?.SQLInstance
                    };

                    result.Add(productInstance);
                    
                }

            } catch (Exception ex) {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }

            return result;
        }

        /// <summary>
        /// Obtiene las versiones de los productos instalados en el sistema local y si son actualizables
        /// </summary>
        /// <returns> List </returns>
        private List<GetDataInstallProductVersionResult> GetDataSystemProductVersion() {
            // Builds one report item for each configured product that is also reported as
            // installed, running one task per product. Each task gathers paths, SQL instance,
            // update version, install type and server IP. Items are added as tasks finish, so
            // their order need not follow SystemList. FullDataProductsInstalled runs outside the
            // try, and its exceptions reach GetSystemProductVersion.
            List<GetDataInstallProductVersionResult> response = new List<GetDataInstallProductVersionResult>();
            GetFullDataSystemResult fullDataProduct = new BaseLineLocalManager().FullDataProductsInstalled();
            
            try {
                List<SystemResult> searchProducts = new List<SystemResult>();

                try {
                    // Matches the installed list's Name to the configured Description exactly and
                    // case-sensitively. Installed products missing from SystemList are not
                    // reported.
                    List<SystemResult> installedProducts = SystemList.Where(x => fullDataProduct.SystemListResult.Any(y => y.Name.Equals(x.Description))).ToList();
                    searchProducts.AddRange(installedProducts);
                } catch (Exception ex) {
                    Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                        Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Error
                    });
                }

                if (searchProducts.Count > 0) {
                    UpdaterManager updateManager = new UpdaterManager();
                    BaseLineLocalManager baselineLocalManager = new BaseLineLocalManager();

                    int noProductos = 0;
                    // The array is sized to the product count, and noProductos is incremented
                    // inside the ForEach delegate, which runs synchronously. Each task therefore
                    // gets its own slot before WaitAll.
                    Task[] tasks = new Task[searchProducts.Count];

                    searchProducts.ForEach(delegate (SystemResult oneProduct) {
                        
                        tasks[noProductos++] = Task.Factory.StartNew(() => {
                            string versionActualizable = "";
                            // This search uses the same exact name match as the filter above, so
                            // an installed entry is found for every product here.
                            var installedProduct = fullDataProduct.SystemListResult.FirstOrDefault(x => x.Name == oneProduct.Description);
                            string installedVersion = installedProduct.Version;
                            
                            GetInstallationPathsResult result = null;
                            // The path, SQL instance and update lookups are each best effort. A
                            // failure leaves that field null or empty, and the item is still
                            // built.
                            try {
                                result = baselineLocalManager.GetProductInstallationPaths(oneProduct.Description);
                            } catch(Exception) { }

                            GetSQLInstanceResult result2 = null;
                            try {
                                result2 = baselineLocalManager.GetProductSQLInstance(oneProduct.Description);
                            } catch (Exception) { }

                            try {
                                UpdateResult SearchUpdates = updateManager.SearchUpdates(oneProduct.Description);
                                versionActualizable = SearchUpdates != null ? SearchUpdates.VersionActualizable : "";
                            } catch (Exception) {
                            }

                            string productServicePack = installedProduct.SpString;

                            IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(oneProduct.Description);

                            // DbEngine starts empty and is set only for the special-cased system
                            // below. InstallType falls back to the not-installed text when the
                            // installed version is the empty string.
                            GetDataInstallProductVersionResult currentItem = new GetDataInstallProductVersionResult() {
                                Product = oneProduct.Description,
                                Version = installedVersion,
                                InstallType = (installedVersion == string.Empty) ? Resource.NotInstalled : diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString(),
                                versionActualizable = versionActualizable,
                                EmpresasPath = result?.EmpresasPath,
                                ProgramFilesPath = result?.ProgramFilesPath,
                                SQLInstance = result2?.SQLInstance,
                                DbEngine = "",
                                spString = productServicePack
                            };                            


                            if (oneProduct.Description.Equals("ComercialStartPro")) {
                                GetBDDataParam bDDataParam = diagnoser.DBDataStartPro();

                                // BDEngine "1" maps to access and anything else to sql. The
                                // instance keeps the text after the first backslash, so HOST\\INST
                                // gives INST; without a backslash, IndexOf returns -1 and the
                                // whole string is kept.
                                currentItem.DbEngine = (bDDataParam.BDEngine == "1") ? "access" : "sql";
                                currentItem.SQLInstance = bDDataParam.Instance.Substring(bDDataParam.Instance.IndexOf("\\") + 1);

                                //Obtain the InstallServiceSupportProcess state
                                var checksSPROWOpen = BritevexUtil.GetValidateChecksSProWOpen(Path.Combine(diagnoser.GetProductBasePath(false), "ComercialStartProWindowsService.exe.config"));
                                // Two flags are read from the service config file in the product's
                                // base path. Each maps "1" to on and anything else to off: Item1
                                // sets InstallServiceSupportProcess and Item2 sets SynkWithWOpen.
                                currentItem.InstallServiceSupportProcess = checksSPROWOpen.Item1 == "1" ? "on" : "off";

                                //obtain the SynkWithWOpen state
                                currentItem.SynkWithWOpen = checksSPROWOpen.Item2 == "1" ? "on" : "off";

                            }

                            // GetIpServer receives "terminal" when the install type is terminal in
                            // any letter case, and "servidor" otherwise. InstallType must not be
                            // null here because ToLower is called on it.
                            currentItem.IP = diagnoser.GetIpServer(diagnoser, currentItem.InstallType.ToLower() == "terminal" ? currentItem.InstallType.ToLower() : "servidor");

                            if (oneProduct.Description.Equals("FacturaElectronica")) {
                                currentItem.UserName = diagnoser.GetUserName();
                                currentItem.OrganizationName = diagnoser.GetOrganizationName();
                            }

                            // Every task adds to response, so each add is done under a lock on
                            // that list.
                            lock (response) {
                                response.Add(currentItem);
                            }
                        });

                    });

                    try {
                        // WaitAll waits for every task and then throws an AggregateException if
                        // any failed. That exception is logged, and the items added by tasks that
                        // finished are still returned.
                        Task.WaitAll(tasks);
                    } catch (Exception ex) {
                        TrackingUtil.TrackException(new ExceptionTelemetry {
                            Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Error
                        });
                    }
                }
            } catch (Exception ex) {
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }

            return response;
        }


        /// <summary>
        /// Returns copies of the SystemList entries whose registry value exists under LocalMachine.
        /// Unlike GetSystemProduct, it does not look for an uninstall subkey, and an exception
        /// returns the items found so far.
        /// </summary>
        public List<SystemResult> getInstaledProducts() {
            List<SystemResult> result = new List<SystemResult>();

            try
            {
                RegistryUtil RU = new RegistryUtil();

                //Busqueda de sistemas instalados
                for (int i = 0; i < SystemList.Count; i++)
                {
                    SystemResult oneSystem = SystemList[i];

                    if (RU.RegistryValueExists(Microsoft.Win32.Registry.LocalMachine, oneSystem.regSKey, oneSystem.regValue)) {
                        result.Add(new SystemResult()
                        {
                            Description = oneSystem.Description,
                            DisplayAs = oneSystem.DisplayAs,
                            regKey = oneSystem.regKey,
                            regSKey = oneSystem.regSKey,
                            regValue = oneSystem.regValue
                        });
                    }
                }

            } catch (Exception) {

            }

            return result;
        }

        public async Task<IActionResult> ValidateSKDRemoteLocation(string ipSDK) {
            if (ipSDK.Replace("127.0.0.1", "localhost").Equals("localhost")) {
                return Ok(new Response<string>()
                {
                    success = true
                });
            }

            Response<string> response = new Response<string>();
            response.data = MessageType.Success.ToString();

            // An empty address fails at once with the server validation message.
            if (ipSDK.Equals("")) {
                response.success = false;
                response.data = MessageType.Error.ToString();
                response.messages.Add(new ResponseMessage() {
                    type = MessageType.Error,
                    message = Resource.msgServerValidationError
                });
                return Ok(response);
            }

            // The remote instance is expected on port 5000, using the current request's scheme, or
            // http when there is no request.
            int? puerto = 5000;
            string scheme = "http";

            if (this.Request != null) {
                scheme = this.Request.Scheme;
            }


            var requestParams = new RequestParams()
            {
                method = RequestMethods.POST,
                contentType = "application/json",
                url = $"{scheme}://{ipSDK}:{puerto}/Diagnosticador/GetSystemProductVersion"
            };

            // Calls GetSystemProductVersion on the remote machine. A failed call reports the
            // address and the URL tried.
            Task<Response<string>> responseUrl = ServiceHelper.CallServiceAdvancedAsync(requestParams);
            Response<string> responseUrlResponse = await responseUrl;

            if (!responseUrlResponse.success) {
                response.success = false;
                response.data = MessageType.Error.ToString();
                response.messages.Add(new ResponseMessage() {
                    type = MessageType.Error,
                    message = string.Format(Resource.msgServerValidationError, ipSDK, requestParams.url)
                });
                return Ok(response);
            }

            try {
                // The remote must report at least one of the two products named below. A body that
                // cannot be deserialized and a list without either product both give the location
                // error.
                List<GetDataInstallProductVersionResult> products = JsonConvert.DeserializeObject<List<GetDataInstallProductVersionResult>>(responseUrlResponse.data);

                bool productoEncontrado = false;
                foreach (GetDataInstallProductVersionResult oneProduct in products) {

                    if (oneProduct.Product == "Contabilidad" || oneProduct.Product == "Bancos") {
                        productoEncontrado = true;
                        break;
                    }
                }

                if (!productoEncontrado) {
                    response.success = false;
                    response.data = MessageType.Error.ToString();
                    response.messages.Add(new ResponseMessage() {
                        type = MessageType.Error,
                        message = string.Format(Resource.msgSDKRemoteLocation, ipSDK)
                    });

                    return Ok(response);
                }

            } catch {
                response.success = false;
                response.data = MessageType.Error.ToString();
                response.messages.Add(new ResponseMessage() {
                    type = MessageType.Error,
                    message = string.Format(Resource.msgSDKRemoteLocation, ipSDK)
                });

                return Ok(response);
            }

            // Reaching this line means the remote answered and listed one of the products, so data
            // still holds Success.
            return Ok(response);
        }

        public IActionResult GetIpSDK(string system) {
            // Returns the diagnoser's SDK address in data. Any failure returns success false,
            // empty data and the location message.
            Response<string> response = new Response<string>();

            try {
                IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(system);
                response.data = diagnoser.GetIpSDK();

            } catch {
                response.success = false;
                response.data = "";
                response.messages.Add(new ResponseMessage() {
                    type = MessageType.Error,
                    message = string.Format(Resource.msgSDKRemoteLocation, system)
                });

                return Ok(response);
            }

            return Ok(response);
        }

        public async Task<IActionResult> GetADDData(string system) {
            // For a terminal install, the data comes from the server. The local registry gives the
            // installation code, the diagnoser gives the server IP, and this same route is called
            // on that IP with the same system. Any other install type reads the data locally and
            // replaces the password with a fixed mask before returning.
            Response<GetADDSQLData> response = new Response<GetADDSQLData>();

            try {
                IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(system);

                string version = InstallUtil.GetInstalledVersion(system);
                string InstallType = version != string.Empty ? diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString() : Resource.NotInstalled;


                // The install type is compared in lowercase with "terminal". An empty version
                // gives the not-installed text, which takes the local branch.
                if (!string.IsNullOrEmpty(InstallType) && InstallType.ToLower() == "terminal") {
                        string installationCodeType = InstallUtil.GetInfoFromRegistryValue(
                        Path.Combine(BritevexUtil.GetBritevexRegistryPath(), "LORLEREL I Formatos Digitales"), "TIPOINSTALACION");

                    GetADDSQLData AddData = diagnoser.CurrentDataADDComponent(installationCodeType);

                    // The remote port follows the current request's port. A missing port, or the
                    // one specific port checked here, falls back to 5000.
                    int? puerto = this.Request.Host.Port;

                    if (!puerto.HasValue || puerto == 64090) {
                        puerto = 5000;
                    }


                    var requestParams = new RequestParams() {
                        method = RequestMethods.GET,
                        contentType = "application/json",
                        url = $"{Request.Scheme}://{AddData.Ip}:{puerto}/Diagnosticador/GetADDData"
                    };

                    requestParams.parameters = new Dictionary<string, string>();
                    requestParams.parameters.Add("system", system);

                    Task<Response<string>> tValidateStructure = ServiceHelper.CallServiceAdvancedAsync(requestParams);
                    Response<string> validateStructure = await tValidateStructure;


                    // When the server cannot be reached, the call still reports success, with only
                    // the IP, the instance flag and the install type filled in.
                    if (!validateStructure.success) {

                        response.success = true;
                        response.data = null;

                        response.data = new GetADDSQLDataExtra() {
                            Ip = AddData.Ip,
                            IsOtherInstance = AddData.IsOtherInstance,
                            InstallationType = InstallType
                        };

                        return Ok(response);
                    }


                    // The server's body is a serialized Response whose data supplies the user,
                    // password and instance. The IP and the instance flag still come from the
                    // local read. A null data object there throws and is handled by the catch
                    // block below.
                    Response<GetADDSQLDataExtra> products = JsonConvert.DeserializeObject<Response<GetADDSQLDataExtra>>(validateStructure.data);

                    response.data = new GetADDSQLDataExtra()
                    {
                        Ip = AddData.Ip,
                        User = products.data.User,
                        Password = products.data.Password,
                        Instance = products.data.Instance,
                        IsOtherInstance = AddData.IsOtherInstance,
                        InstallationType = InstallType
                    };


                } else {
                    // This branch covers every install type other than terminal, including not
                    // installed. When the server runs this branch for a terminal's request, the
                    // password it sends back is already masked.
                    response.data = diagnoser.CurrentDataADDSaciFile(diagnoser);
                    response.data.Password = "*****Aa1";
                }

            }
            catch {
                response.success = false;
                response.data = null;
                response.messages.Add(new ResponseMessage() {
                    type = MessageType.Error,
                    message = string.Format(Resource.msgSDKRemoteLocation, system)
                });

                return Ok(response);
            }

            return Ok(response);
        }


        /// <summary>
        /// Obtiene los productos y sus instancias
        /// </summary>
        /// <returns>Json</returns>
        public JsonResult GetProductsInstalled() {
            // Returns the full installed-products data, or an empty GetFullDataSystemResult if the
            // manager throws.
            GetFullDataSystemResult result = new GetFullDataSystemResult();

            try {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                result = baseLineLocalManager.FullDataProductsInstalled();

            } catch (Exception) {
                return Json(result);
            }

            return Json(result);
        }

        /// <summary>
        /// Obtiene los datos específicos del equipo actual.
        /// utilizado en C-Online
        /// </summary>
        /// <returns>ComputerData at json</returns>
        public JsonResult GetComputerData() {
            // Gathers the same machine data and telemetry as Diagnosticador, but returns them as
            // JSON and also sets SQLServerSize. The returned fields are not defaulted to N/A, so
            // missing values stay null; only the telemetry copy uses N/A.
            ComputerDataComplete computerDataComplete = new ComputerDataComplete();
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                ComputerData computerDataCompleteInfo = null;

                string UUIDComputer = ComputerUtil.GetComputerID(); //Localhost

                #region Diagnosticador Information

                computerDataCompleteInfo = DataComputerUtil.GetDataComputer();

                string UUID = ComputerUtil.GetComputerID();

                if (computerDataCompleteInfo == null)
                {
                    computerDataCompleteInfo = new ComputerData();
                }

                if (computerDataCompleteInfo.AntivirusProduct == null || computerDataCompleteInfo.AntivirusProduct == "msgUnableToDisplayAntivirusInfo")
                {
                    computerDataCompleteInfo.AntivirusProduct = Resource.msgUnableToDisplayAntivirusInfo;
                }

                if (computerDataCompleteInfo.AntivirusProduct == "msgNoDataAntivirus")
                {
                    computerDataCompleteInfo.AntivirusProduct = Resource.msgNoDataAntivirus;
                }

                
                computerDataComplete.HostName = computerDataCompleteInfo.HostName ;
                computerDataComplete.IP = computerDataCompleteInfo.IP ;
                computerDataComplete.InternetAccess = computerDataCompleteInfo.InternetAccess ;
                computerDataComplete.WindowsVersion = computerDataCompleteInfo.WindowsVersion;
                computerDataComplete.AntivirusProduct = computerDataCompleteInfo.AntivirusProduct;
                computerDataComplete.Firewall = computerDataCompleteInfo.Firewall ;
                computerDataComplete.SQLServerVersion = computerDataCompleteInfo.SQLServerVersion ;
                computerDataComplete.dataUUID = UUID;

                #endregion
                Resource.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

                stopwatch.Stop();
                EventTelemetry telemetry = new EventTelemetry()
                {
                    Name = EventTracesType.ComputerData.ToString(),
                    Timestamp = DateTime.Now
                };

                telemetry.Properties["dataHostName"] = computerDataCompleteInfo.HostName ?? "N/A";
                telemetry.Properties["dataFireWall"] = computerDataCompleteInfo.Firewall ?? "N/A";
                telemetry.Properties["dataInternetAccess"] = computerDataCompleteInfo.InternetAccess ?? "N/A";
                telemetry.Properties["dataIP"] = computerDataCompleteInfo.IP ?? "N/A";
                telemetry.Properties["dataWindowsVersion"] = computerDataCompleteInfo.WindowsVersion ?? "N/A";
                telemetry.Properties["dataAntivirusProduct"] = computerDataCompleteInfo.AntivirusProduct ?? "N/A";
                telemetry.Properties["dataUUID"] = computerDataComplete.dataUUID ?? "N/A";
                telemetry.Properties["sqlServerVerion"] = computerDataCompleteInfo.SQLServerVersion ?? "N/A";

                telemetry.Metrics["processingTime"] = stopwatch.Elapsed.TotalMilliseconds;

                try
                {
                    Dictionary<string, string> sqlServerSizeDictionary = obtainProductsDatabaseSize();
                    string sqlServerSizeInfo = "";

                    foreach (KeyValuePair<string, string> sqlElement in sqlServerSizeDictionary)
                    {
                        sqlServerSizeInfo += (String.IsNullOrEmpty(sqlServerSizeInfo) ? "" : ", ") + sqlElement.Value;
                    }

                    // SQLServerSize is left unset when the size lookup throws, because this block
                    // swallows its exceptions.
                    computerDataComplete.SQLServerSize = sqlServerSizeInfo;
                    telemetry.Properties["sqlServerSize"] = sqlServerSizeInfo ?? "N/A";
                }
                catch { }

                TrackingUtil.TraceEvent(telemetry, false, true, true);
                
                return Json(computerDataComplete);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                System.Diagnostics.Trace.Write(ex.ToString());
                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
                return Json(computerDataComplete);
            }
        }

        /// <summary>
        /// Obtiene la informacion de sucursales activas
        /// utilizado en C-Online
        /// </summary>
        /// <returns>Informacion del EndUser</returns>
        public ActionResult GetEndUserDatas() {
            // Looks up end-user data by this machine's computer ID. Any exception returns HTTP 409
            // with the exception message.
            GetUserData response = new GetUserData();

            try {
                string computerId = ComputerUtil.GetComputerID();

                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                response = baseLineLocalManager.GetEndUserDatas(computerId);
            } catch (Exception ex) {

                return StatusCode(409, ex.Message);
            }

            return Ok(response);
        }

        /// <summary>
        /// Does the same lookup keyed by email and ID instead of the computer ID; errors also map
        /// to HTTP 409.
        /// </summary>
        public ActionResult GetEndUserDataWithEmail(string email, string ID) {
            GetUserData response = new GetUserData();

            try {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                response = baseLineLocalManager.GetEndUserDatasWithEmail(email, ID);
            } catch (Exception ex) {

                return StatusCode(409, ex.Message);
            }

            return Ok(response);
        }


        public ActionResult ExportUserData() {
            // Exports to a timestamped CSV file in a fixed folder and returns the full path. The
            // folder is under Program Files (x86) on 64-bit Windows and Program Files on 32-bit.
            // The stamp uses yyyyMMddHHmmss, 14 digits of local time, so two exports within the
            // same second get the same name.
            string response = string.Empty;

            try {
                response = Environment.Is64BitOperatingSystem ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "DescargasPelvefen") : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "DescargasPelvefen");
                response = Path.Combine(response, "PelvefenUserExport_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv");
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                bool test = baseLineLocalManager.GetEndUser_Export(response);
            } catch (Exception ex) {
                return StatusCode(409, ex.Message);
            }

            return Ok(response);
        }

        public ActionResult ValidExportAccess() {
            bool response = true;

            try {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                response = baseLineLocalManager.GetFinalValidationExport();
            } catch (Exception) { }

            return Ok(response);
        }

        /// <summary>
        /// Obtiene la información de un código postal en específico.
        /// </summary>
        /// <param name="Codigo">Código Postal</param>
        /// <returns>Objeto con la información del CP.</returns>
        public async Task<IActionResult> GetCPDatas(string Codigo) {
            // Awaits the postal code lookup. success is true only when the lookup completes
            // without throwing, and data then holds its result.
            Response<LocationResult> response = new Response<LocationResult>();

            try {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                response.data = await baseLineLocalManager.GetCPDatas(Codigo);
                response.success = true;

            } catch (Exception) {
                response.success = false;
                return Ok(response);
            }
            return Ok(response);
        }


        /// <summary>
        /// Consulta los tamaños de las bases de datos de datos del sistema
        /// </summary>
        /// <returns>Dictionary</returns>
        private Dictionary<string, string> obtainProductsDatabaseSize() {
            // Builds one entry per SQL instance, keyed by the instance name, with the value
            // "instance: size (products)". Products that share an instance are merged into the
            // parentheses instead of being measured again. An instance found in a product's ADD
            // data adds its own entry, labelled ADD.
            Dictionary<string, string> productDatabaseSize = new Dictionary<string, string>();

            try {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();

                List<ProductInstance> productInstance = GetProductInstance();
                for (int i = 0; i < productInstance.Count; i++) {
                    ProductInstance instance = productInstance[i];
                    // Products without an instance all share the empty key. Their size stays N/A,
                    // and no ADD lookup runs for them.
                    instance.SQLInstance = instance.SQLInstance ?? string.Empty;

                    if (productDatabaseSize.ContainsKey(instance.SQLInstance)) {
                        // The merge grows the text between the first "(" and the last ")", so "I1:
                        // 250 (P1)" becomes "I1: 250 (P1, P2)". If a later product uses an
                        // instance first seen through ADD, it joins that entry instead, giving
                        // "(ADD, P3)".
                        int start = productDatabaseSize[instance.SQLInstance].IndexOf("(");
                        int end = productDatabaseSize[instance.SQLInstance].LastIndexOf(")");

                        string partToReplace = productDatabaseSize[instance.SQLInstance].Substring(start + 1, end - start - 1);
                        productDatabaseSize[instance.SQLInstance] = productDatabaseSize[instance.SQLInstance].Replace(partToReplace, partToReplace + ", " + instance.Product);

                        continue;
                    }

                    // A diagnoser is created for every instance seen for the first time, including
                    // the empty one, but it is used only when an instance is set.
                    IDiagnoser diagnoser = new DiagnoserFactory().GetDiagnoser(instance.Product);

                    GetADDSQLData addCurrentInstance = new GetADDSQLData();
                    string getDBSizeResult = "N/A";

                    if (!string.IsNullOrEmpty(instance.SQLInstance)) {
                        // The local size check gets only the product name and no explicit
                        // connection data. The ADD data is then read for the same product.
                        getDBSizeResult = baseLineLocalManager.CheckSQLSizeInMB(null, null, null, null, instance.Product, false, "", false);
                        addCurrentInstance = diagnoser.CurrentDataADDSaciFile(diagnoser);
                    }

                    productDatabaseSize.Add(instance.SQLInstance, string.Format("{0}: {1} ({2})", instance.SQLInstance, getDBSizeResult, instance.Product));

                    // An instance read from the ADD data is measured with its own IP, user and
                    // password, once per instance name. When that name already has an entry, no
                    // new entry is added.
                    if (addCurrentInstance.Instance != null) {
                        //En caso de que la instancia encontrada de ADD ya haya sido obtenida, omitimos su busqueda.
                        if (!productDatabaseSize.ContainsKey(addCurrentInstance.Instance)) {
                            getDBSizeResult = baseLineLocalManager.CheckSQLSizeInMB(addCurrentInstance.Ip, addCurrentInstance.Instance, addCurrentInstance.User, addCurrentInstance.Password, instance.Product, true, "", false);
                            productDatabaseSize.Add(addCurrentInstance.Instance, String.Format("{0}: {1} ({2})", addCurrentInstance.Instance, getDBSizeResult, "ADD"));
                        }
                    }

                }

            } catch (Exception ex) {

                Guid idException = TrackingUtil.TrackException(new ExceptionTelemetry {
                    Message = string.Format(GenericExceptionMessage, ex.Message, MethodInfo.GetCurrentMethod().Name, this.GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }

            return productDatabaseSize;
        }

        /// <summary>
        /// Valida, la versión del BriteVex Comercial Start Pro de una copia local contra el de una Terminal en Mapeada
        /// </summary>
        /// <returns>Objeto con la versión del BriteVex Comercial Start Pro de una copia local contra el de una unidad mapeada</returns>
        public async Task<IActionResult> ValidateComercialSPRemoteLocation(string ipTerminal, string versionComercialSP) {
            // Calls GetSystemProductVersion on the terminal at port 5000. The special-cased system
            // must be listed there with a version string exactly equal to versionComercialSP, so
            // 12.1 and 12.1.0 count as different.
            Response<string> response = new Response<string>();
            response.data = MessageType.Success.ToString();

            int? puerto = 5000;

            var requestParams = new RequestParams() {
                method = RequestMethods.POST,
                contentType = "application/json",
                url = $"{this.Request.Scheme}://{ipTerminal}:{puerto}/Diagnosticador/GetSystemProductVersion"
            };

            Task<Response<string>> responseUrl = ServiceHelper.CallServiceAdvancedAsync(requestParams);
            Response<string> responseUrlResponse = await responseUrl;

            // An unreachable terminal is reported with its address and the URL tried.
            if (!responseUrlResponse.success) {
                response.success = false;
                response.data = MessageType.Error.ToString();
                response.messages.Add(new ResponseMessage() {
                    type = MessageType.Error,
                    message = string.Format(Resource.msgServerValidationError, ipTerminal, requestParams.url)
                });
                return Ok(response);
            }

            try {
                List<GetDataInstallProductVersionResult> products = JsonConvert.DeserializeObject<List<GetDataInstallProductVersionResult>>(responseUrlResponse.data);

                bool productoEncontrado = false;
                foreach (GetDataInstallProductVersionResult oneProduct in products) {
                    if (oneProduct.Product == "ComercialStartPro") {
                        productoEncontrado = true;

                        // The first matching item with a different version returns at once, with
                        // both versions in the message.
                        if (oneProduct.Version != versionComercialSP) {
                            response.success = false;
                            response.data = MessageType.Error.ToString();

                            response.messages.Add(new ResponseMessage() {
                                type = MessageType.Error,
                                message = string.Format(Resource.msgServerValidationVersionError, versionComercialSP, oneProduct.Version)
                            });
                            return Ok(response);
                        }
                    }
                }

                // A missing product and a body that cannot be deserialized both give the same
                // remote-location message.
                if (!productoEncontrado) {
                    response.success = false;
                    response.data = MessageType.Error.ToString();
                    response.messages.Add(new ResponseMessage() {
                        type = MessageType.Error,
                        message = string.Format(Resource.msgComercialSPRemoteLocation)
                    });

                    return Ok(response);
                }

            } catch {
                response.success = false;
                response.data = MessageType.Error.ToString();
                response.messages.Add(new ResponseMessage() {
                    type = MessageType.Error,
                    message = string.Format(Resource.msgComercialSPRemoteLocation)
                });

                return Ok(response);
            }


            return Ok(response);
        }
    }
}
