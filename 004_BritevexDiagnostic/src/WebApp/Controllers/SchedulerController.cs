/*
 * Serves the scheduler page and its JSON endpoints. These read a product's schedule, list
 * installed products with their service IDs, set the app to start with Windows, check and install
 * .NET Framework, and save weekly times. Each action catches its own exceptions and tracks them
 * with a line number from GetLineError. Read endpoints then return empty or partial data, while
 * write endpoints answer 409, mostly with a message carrying the tracking id. The service URL and
 * product list are read once into static fields shared by all instances. SaveScheduler reloads the
 * stored schedule through SchedulerManager, overwrites entries with Action 2 from the posted model
 * and saves the whole schedule back.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using Microsoft.Win32;
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.WebApp.Properties;
using Britevex.Diagnostic.Core.Scheduler;
using Britevex.Diagnostic.Schema.Params_Results;
using System.Collections.Generic;
using Britevex.Diagnostic.Schema;
using Newtonsoft.Json;
using Microsoft.ApplicationInsights.DataContracts;
using Britevex.Diagnostic.Tracking;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Common.SQL;
using Britevex.Diagnostic.WebApp.API;
using Britevex.Diagnostic.Portal.Models;

namespace Britevex.Diagnostic.WebApp.Controllers
{
    public class SchedulerController : Controller
    {
        /// <summary>
        /// URL of the service that GetSystems calls; the static field is set once, when the type is
        /// initialized.
        /// </summary>
        static readonly string System = ConfigUtil.Get("System");
        /// <summary>
        /// The raw configured product list, converted to typed entries on each GetSystems call.
        /// </summary>
        static readonly object SystemList = ConfigUtil.GetObject("SystemList");

        /// <summary>
        /// Returns the same view whether or not the trace call throws; a failure is only tracked.
        /// </summary>
        public ActionResult Scheduler(Guid System)
        {

            try
            {
                // global:: is needed because the static field named System hides the System
                // namespace inside this class.
                Resource.Culture = global::System.Threading.Thread.CurrentThread.CurrentCulture;
                TrackingUtil.TrackTraceAsync(new TraceTelemetry
                {
                    Message =
                            string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}, La vista del scheduler se cargo correctamente.", 
                            MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });
            }
            catch (Exception ex)
            {
                var line = GetLineError(ex);
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en la línea {1} en el método {2} de la clase {3}",
                            ex.Message, line, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
                return View();
            }
            return View();
        }

        /// <summary>
        /// Returns the stored schedule for the given system as JSON; if loading fails, the empty
        /// GetSchedulerResult created first is serialized instead.
        /// </summary>
        public ActionResult GetScheduler(Guid system)
        {
            var _scheduler = new GetSchedulerResult();
            try
            {
                var _schedulerManager = new SchedulerManager();
                _scheduler = _schedulerManager.GetScheduler(system);
                TrackingUtil.TrackTraceAsync(new TraceTelemetry
                {
                    Message =
                            string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}, La información del scheduler se obtuvo correctamente.", 
                            MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });
            }
            catch (Exception ex)
            {
                var line = GetLineError(ex);
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en la línea {1} en el método {2} de la clase {3}",
                            ex.Message, line, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }
            return Json(_scheduler);
        }



        /// <summary>
        /// Lists products that are both configured and present in the local registry, taking each
        /// one's ID from the remote service list.
        /// </summary>
        public ActionResult GetSystems()
        {
            var _listsystems = new List<GetSystemListResult.SystemResult>();
            try
            {
                string url = System;
                CallServiceParams callSystemParams = new CallServiceParams
                {
                    AuthorizationHeader = string.Empty,
                    Format = Britevex.Diagnostic.Common.Format.JSON,
                    Parameters = new object[] { },
                    RequestUri = new Uri(url),
                    RestMethod = Britevex.Diagnostic.Common.RestMethod.GET,
                    TransactionKey = Guid.NewGuid()
                };

                //por si no los tiene instalados
                var systemSerialize = ServiceHelper.CallRestService(callSystemParams);
                // The service list supplies IDs, and the configured list supplies registry
                // locations.
                var systemResult = JsonConvert.DeserializeObject<List<BaseSystem>>(systemSerialize);

                //por si los tiene instalados
                var systemMap = SystemList;
                var systemjson = JsonConvert.SerializeObject(systemMap);
                var listSystem = JsonConvert.DeserializeObject<List<GetSystemListResult.SystemResult>>(systemjson.ToString());
                // Only entries flagged IsProduct are checked against the registry.
                listSystem = listSystem.Where(x => x.IsProduct == true).ToList();



                var registryUtil = new RegistryUtil();
                foreach (var item in listSystem)
                {
                    // A product counts as installed when the named value exists under its subkey
                    // in HKEY_LOCAL_MACHINE.
                    var isExist = registryUtil.RegistryValueExists(Registry.LocalMachine, item.regSKey, item.regValue);
                    if (isExist)
                    {
                        // The ID is matched by exact Description; if no service entry matches,
                        // FirstOrDefault leaves the ID at its type's default, and duplicate
                        // descriptions resolve to the first match.
                        _listsystems.Add(
                            new GetSystemListResult.SystemResult()
                            {
                                ID = systemResult.Where(x => x.Description == item.Description).Select(x => x.ID).FirstOrDefault(),
                                Description = item.Description,
                                regKey = item.regKey,
                                regSKey = item.regSKey,
                                regValue = item.regValue
                            }
                            );
                    }
                    
                }
                TrackingUtil.TrackTraceAsync(new TraceTelemetry
                {
                    Message =
                            string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}, Los productos BriteVex se obtuvieron corectamente en la vista el Scheduler.", 
                            MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });
            }
            catch (Exception ex)
            {
                var line = GetLineError(ex);
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en la línea {1} en el método {2} de la clase {3}",
                            ex.Message, line, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
            }
            // After a failure, any products added before the exception are still returned, with a
            // 200 status.
            return Json(_listsystems);
        }

        /// <summary>
        /// Delegates to ShortCut.CreateShortCut; success returns an empty JSON string, and failure
        /// returns 409 with the tracking id.
        /// </summary>
        public ActionResult SetUpScheduller()
        {
            try
            {
                ShortCut.CreateShortCut();
                return Json("");
            }
            catch (Exception ex)
            {
                var line = GetLineError(ex);
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en la línea {1} en el método {2} de la clase {3}",
                            ex.Message, line, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
                var message = string.Format("{0} ErrorID: '[{1}]'", "Error al configurar la aplicacion para iniciar con windows", guid);
                return StatusCode(409, message);
            }

        }

        public ActionResult NetfwInstalled()
        {
       
            try
            {
                // A version string that is null or not numeric makes int.Parse throw, which is
                // answered with 409.
                var version = int.Parse(SQLUtil.GetNetVersion());
                
                
                
                // Compared as an integer: "472" passes and "46" fails.
                if(version < 461) {
                    // no cumple con la versión mínima de net framework 
                    return Json(false);
                }
                
                return Json(true);
            }
            catch (Exception ex)
            {
                var line = GetLineError(ex);
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en la línea {1} en el método {2} de la clase {3}",
                            ex.Message, line, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
                // The description part is empty, so the message begins with a space before
                // ErrorID.
                var message = string.Format("{0} ErrorID: '[{1}]'","", guid);
                return StatusCode(409, message);
            }

        }

        /// <summary>
        /// Runs the installer only when the version is below the threshold, and returns true both
        /// when nothing was needed and after the install call returns.
        /// </summary>
        public ActionResult InstallNetFw()
        {

            try
            {
                var version = int.Parse(SQLUtil.GetNetVersion());
                
                if(version < 461) {
                    
                    var actualizador = "NET FRAMEWORK 4.6.1.EXE";
                    BaseLineLocalController baseLineLocal = new BaseLineLocalController();
                    // On 64-bit Windows this resolves to the x86 Program Files folder.
                    var specialFolder = Environment.GetFolderPath  (Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles) ;
			        var pathActualizador = Path.Combine(specialFolder, "DescargasPelvefen", "Actualizaciones", actualizador);
                    // Only the installer file name is passed; the first three arguments are empty
                    // strings.
                    baseLineLocal.InstallNetFrameworkForNoProduct("", "", "", actualizador );

                }
                
                return Json(true);
            }
            catch (Exception ex)
            {
                var line = GetLineError(ex);
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en la línea {1} en el método {2} de la clase {3}",
                            ex.Message, line, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
                var message = string.Format("{0} ErrorID: '[{1}]'","", guid);
                return StatusCode(409, message);
            }

        }


        /// <summary>
        /// Returns no body on success; on failure the response status is set to 409 without a
        /// message.
        /// </summary>
        public void SaveScheduler([FromBody]SchedulerListModel scheduler)
        {
            try
            {
                var _schedulerManager = new SchedulerManager();
                // Loads the stored schedule for the posted system, so entries not edited here are
                // saved unchanged.
                var _scheduler = _schedulerManager.GetScheduler(scheduler.System);
                foreach (var item in _scheduler.Scheduler)
                {
                    // Only entries with Action 2 take the posted values; all others keep their
                    // stored hour and flag.
                    if (item.Action == 2)
                    {
                        // Day 1 maps to the Lun fields through Day 7 to the Dom fields; e.g. Day 3
                        // takes ITimeMie and IActiveMie. Any other day value gets an empty hour
                        // and Active false.
                        item.Hour = item.Day == 1 ? scheduler.ITimeLun :
                                    item.Day == 2 ? scheduler.ITimeMar :
                                    item.Day == 3 ? scheduler.ITimeMie :
                                    item.Day == 4 ? scheduler.ITimeJue :
                                    item.Day == 5 ? scheduler.ITimeVie :
                                    item.Day == 6 ? scheduler.ITimeSab :
                                    item.Day == 7 ? scheduler.ITimeDom :
                                    string.Empty;
                        item.Active = item.Day == 1 ? scheduler.IActiveLun :
                                    item.Day == 2 ? scheduler.IActiveMar :
                                    item.Day == 3 ? scheduler.IActiveMie :
                                    item.Day == 4 ? scheduler.IActiveJue :
                                    item.Day == 5 ? scheduler.IActiveVie :
                                    item.Day == 6 ? scheduler.IActiveSab :
                                    item.Day == 7 ? scheduler.IActiveDom :
                                    false;
                    }
                }
                // The whole schedule is saved, including entries left untouched by the loop.
                _schedulerManager.Save(_scheduler);
                TrackingUtil.TrackTraceAsync(new TraceTelemetry
                {
                    Message =
                            string.Format("Se ejecutó correctamente el metodo {0} de la clase {1}, La información del scheduler se guardo correctamente.", 
                            MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });
            }
            catch (Exception ex)
            {
                var line = GetLineError(ex);
                var guid = TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Message =
                        string.Format("Se generó la excepción {0} en la línea {1} en el método {2} de la clase {3}",
                            ex.Message, line, MethodBase.GetCurrentMethod().Name, GetType().Name),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Error
                });
                Response.StatusCode = 409;
            }
        }
        

        /// <summary>
        /// Takes the last frame of the exception's stack trace, which is the outermost one: the
        /// method whose catch block called this. The line is therefore where that method made the
        /// failing call, not where a deeper throw happened. The line is 0 without debug symbols,
        /// and any error reading the frame is swallowed and also gives 0.
        /// </summary>
        public int GetLineError(Exception ex)
        {
            var lineNumber = 0;
            try
            {
                var trace = new StackTrace(ex, true);
                var frame = trace.GetFrame(trace.FrameCount - 1);
                lineNumber = frame.GetFileLineNumber();
            }
            catch (Exception)
            {

            }
            return lineNumber;
        }

    }
}
