/*
 * Builds the installer start page and reports machine and product details to telemetry. The
 * constructor reads the configured product list, keeps only entries flagged IsProduct, and sends
 * one event listing each installed product with its version and install type. Index gathers
 * machine data, turns missing or key-name values into display text, puts them in view data and
 * sends the same values with a timing metric. Constructor failures are only written to the trace,
 * so the fields may remain null. Index failures are tracked and replaced with an empty
 * ComputerData, so the page still renders.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using Britevex.Diagnostic.WebApp.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using System.Reflection;
using Britevex.Diagnostic.WebApp.API;
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using Britevex.Diagnostic.Common;
using System.Diagnostics;

namespace Britevex.Diagnostic.WebApp.Controllers
{
    public class InstaladorController : Controller
    {

        /// <summary>
        /// Holds configured products flagged IsProduct; on 32-bit Windows their registry subkeys
        /// have the WOW6432Node segment removed.
        /// </summary>
        private List<GetSystemListResult.SystemResult> SystemList;
        private string GetAllVersions;

        public InstaladorController()
        {
            try
            {
                var systemMap = ConfigUtil.GetObject("SystemList");
                var systemjson = JsonConvert.SerializeObject(systemMap);
                // The untyped config object is serialized and deserialized again to turn it into
                // typed SystemResult entries.
                SystemList = JsonConvert.DeserializeObject<List<GetSystemListResult.SystemResult>>(systemjson.ToString());
                SystemList = SystemList.Where(x => x.IsProduct == true).ToList();
                // A 32-bit OS has no WOW6432Node redirection key, so the segment is stripped; e.g.
                // SOFTWARE\WOW6432Node\X becomes SOFTWARE\X.
                if (!Environment.Is64BitOperatingSystem)
                {
                    // Null entries are skipped; regSKey is changed in place on the objects held by
                    // SystemList.
                    SystemList.Where(p => p != null).ToList().ForEach(x =>
                    {
                        if (!string.IsNullOrEmpty(x.regSKey))
                        {
                            x.regSKey = x.regSKey.Replace("WOW6432Node\\","");
                        }
                    });
                }
                GetAllVersions = ConfigUtil.Get("GetAllVersion");
                
                var eventTel = new EventTelemetry
                {
                    Name = EventTracesType.ProductosInstalados.ToString(),
                    Timestamp = DateTime.Now,
                };
                // The product list comes from another controller created here. Each product adds
                // one Description-Version-InstallType entry, so two products give a value like
                // "A-1.0-X|B-2.0-Y".
                List<GetSystemListResult.SystemResult> products =
                    new DiagnosticadorController().getInstaledProducts();
                var _productosInstalados = "";
                foreach (GetSystemListResult.SystemResult product in products)
                {
                    GetDataInstallResult vers =
                        DiagnosticadorController.GetProductVersionAndInstallType(product.Description);
                    // The pipe is added only before entries after the first, so there is no
                    // leading or trailing separator, and an empty product list gives an empty
                    // string.
                    _productosInstalados += (string.IsNullOrEmpty(_productosInstalados) ? "" : "|") +
                                            string.Format("{0}-{1}-{2}", product.Description, vers.Version,
                                                vers.InstallType);
                }
                eventTel.Properties.Add("productosInstalados",_productosInstalados);
                TrackingUtil.TraceEvent(eventTel, true, true, false);
            }
            catch (Exception e)
            {
                // Any failure here, including in config parsing, only goes to the trace, and the
                // controller is still built.
                System.Diagnostics.Trace.Write((e.Message));
            }
        }
        // GET: Instalador
        public IActionResult Index()
        {
            // Times the data gathering and view preparation; the elapsed milliseconds become the
            // processingTime metric.
            Stopwatch stopwatch = Stopwatch.StartNew();

            ComputerData result = null;
            // Read before the try so a UUID is still shown if GetDataComputer throws; it is read
            // again inside the try on success.
            string computerID = ComputerUtil.GetComputerID();

            try
            {
                result = DataComputerUtil.GetDataComputer();
                computerID = ComputerUtil.GetComputerID();
                
            }
            catch (Exception e)
            {
                // The exception is tracked, and execution continues with default data instead of
                // failing the request.
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en el método {1} de la clase {2}",
                            e.Message, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }

            // Replacing a null result keeps the property reads below from throwing.
            if (result == null)
            {
                result = new ComputerData();
            }

            // The data layer can return resource key names instead of text; these are replaced
            // with the localized message. A null antivirus value is treated the same as the
            // unable-to-display key.
            if (result.AntivirusProduct == null || result.AntivirusProduct == "msgUnableToDisplayAntivirusInfo")
            {
                result.AntivirusProduct = Resource.msgUnableToDisplayAntivirusInfo;
            }

            if (result.AntivirusProduct == "msgNoDataAntivirus")
            {
                result.AntivirusProduct = Resource.msgNoDataAntivirus;
            }
        
        // Each value falls back to "N/A" when null, and each key is added once per request.
        ViewData.Add("dataHostName", result.HostName ?? "N/A");
            ViewData.Add("dataFireWall", result.Firewall ?? "N/A");
            ViewData.Add("dataInternetAccess", result.InternetAccess ?? "N/A");
            ViewData.Add("dataIP", result.IP ?? "N/A");
            ViewData.Add("dataWindowsVersion", result.WindowsVersion ?? "N/A");
            ViewData.Add("dataAntivirusProduct", result.AntivirusProduct ?? "N/A");
            ViewData.Add("dataUUID", computerID ?? "N/A");
            

            // Aligns the resource culture with the request thread's UI culture for lookups made
            // from here on, such as in the view.
            Resource.Culture = Thread.CurrentThread.CurrentUICulture;

            // Stopping before the telemetry is built keeps the sending time out of processingTime.
            stopwatch.Stop();
            var eventTel = new EventTelemetry
            {
                Name = EventTracesType.StartApp.ToString(),
                Timestamp = DateTime.Now
            };
            // The telemetry properties repeat the view data keys and their "N/A" fallbacks.
            eventTel.Properties["dataHostName"] = result.HostName ?? "N/A";
            eventTel.Properties["dataFireWall"] = result.Firewall ?? "N/A";
            eventTel.Properties["dataInternetAccess"] = result.InternetAccess ?? "N/A";
            eventTel.Properties["dataIP"] = result.IP ?? "N/A";
            eventTel.Properties["dataWindowsVersion"] = result.WindowsVersion ?? "N/A";
            eventTel.Properties["dataAntivirusProduct"] = result.AntivirusProduct ?? "N/A";
            eventTel.Properties["dataUUID"] = computerID ?? "N/A";
            eventTel.Metrics["processingTime"] = stopwatch.Elapsed.TotalMilliseconds;
            TrackingUtil.TraceEvent(eventTel, false, true, true);

            return View();
        }
    }
}
