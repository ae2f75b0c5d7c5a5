/*
 * Drives product updates from the web page: listing installed product versions, downloading and
 * checking updates, preparing per-system installer lists, installing them one at a time and
 * finishing the installation. The two DataContract classes at the top carry the installer lists
 * between Update and the client, which posts one wrapper back per InstallIndividualUpdate call,
 * with Index pointing at the installer to run. Each action creates a fresh UpdaterManager, so the
 * only state shared across requests is in the static fields. Those are set by the static
 * constructor and by InstallIndividualUpdate, whose stored path CompleteInstallation reads, so the
 * client must call them in that order.
 */
using Britevex.Diagnostic.Core;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Reflection;
using System.Runtime.Serialization;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;

namespace Britevex.Diagnostic.WebApp.Controllers
{
    /// <summary>
    /// Response of Update: one wrapper per requested system, plus the number of systems requested.
    /// </summary>
    [DataContractAttribute]
    [Serializable]
    public class InstallerProductWrapperList
    {
        [DataMemberAttribute]
        public List<InstallerProductWrapper> InstallerProductWrappers { get; set; }

        [DataMemberAttribute]
        public int SystemsLength { get; set; }

        /// <summary>
        /// Starts with an empty list so Update can add wrappers without a null check.
        /// </summary>
        public InstallerProductWrapperList()
        {
            this.InstallerProductWrappers = new List<InstallerProductWrapper>();
        }
    }

    /// <summary>
    /// Installer list for one system, returned by Update and posted back to
    /// InstallIndividualUpdate. Update fills only the product list, temp path, system, version,
    /// count and installation type, so the SQL, user and option fields come from the client.
    /// </summary>
    [DataContract()]
    public class InstallerProductWrapper
    {
        [DataMemberAttribute]
        public List<InstallerProductExtend> InstallerProducts { get; set; }

        [DataMemberAttribute]
        public string StrTempPath { get; set; }

        [DataMemberAttribute]
        public int InstallerProductsLength { get; set; }

        /// <summary>
        /// Position in InstallerProducts of the installer that InstallIndividualUpdate runs; it
        /// must be within the list bounds.
        /// </summary>
        [DataMemberAttribute]
        public int Index { get; set; }

        [DataMemberAttribute]
        public bool IsSQLUpdate { get; set; }

        [DataMemberAttribute]
        public string SqlInstance { get; set; }

        [DataMemberAttribute]
        public string SqlPass { get; set; }

        [DataMemberAttribute]
        public string System { get; set; }

        [DataMemberAttribute]
        public string Version { get; set; }

        [DataMemberAttribute]
        public string InstallationType { get; set; }

        /// <summary>
        /// When absent, InstallIndividualUpdate passes 0 as the user id.
        /// </summary>
        [DataMemberAttribute]
        public int? userId { get; set; }

        [DataMemberAttribute]
        public string InstallServiceSupportProcess { get; set; }
		
		[DataMemberAttribute]
        public string SynkWithWOpen { get; set; }
    }


    public class ActualizadorController : Controller
    {
        private static ResourceManager resourceManager;
        private static List<GetSystemListResult.SystemResult> SystemList;
        /// <summary>
        /// Path returned by the latest InstallIndividualUpdate call from any request, read by
        /// CompleteInstallation; starts as an empty string.
        /// </summary>
        private static string pathTempInstaller;
        /// <summary>
        /// Runs once before first use: loads the configured system list, keeps only product entries
        /// and records a tracking event. Any exception is only traced, so fields assigned after the
        /// failing step stay null.
        /// </summary>
        static ActualizadorController()
        {
            try
            {
                var timer = Stopwatch.StartNew();
                pathTempInstaller = "";                
                resourceManager = new ResourceManager("Britevex.Diagnostic.WebApp.Properties.Resource", Assembly.GetExecutingAssembly());
                var extentData =  ConfigUtil.GetObject("SystemList");
                // The config object is serialized and then deserialized to convert it into typed
                // SystemResult entries.
                string jsonString = JsonConvert.SerializeObject(extentData);
                SystemList = JsonConvert.DeserializeObject<List<GetSystemListResult.SystemResult>>(jsonString.ToString());
                SystemList = SystemList.Where(x => x.IsProduct).ToList();
                // On a 32-bit OS the WOW6432Node\ segment is stripped from each registry key,
                // since that redirection node exists only on 64-bit Windows.
                if (!Environment.Is64BitOperatingSystem)
                {
                    SystemList.Where(p => p != null).ToList().ForEach(x =>
                    {
                        if (!string.IsNullOrEmpty(x.regSKey))
                        {
                            x.regSKey = x.regSKey.Replace("WOW6432Node\\", "");
                        }
                    });
                }
                TrackingUtil.TraceEvent(new EventTelemetry{Name=EventTracesType.UpdateWebController.ToString(),Timestamp=DateTime.Now},false,true,true);               
            }
            catch(Exception e)
            {
                Trace.Write(e.Message);
            }
        }

        public IActionResult Actualizador()
        {
            return View();
        }

        /// <summary>
        /// Errors from the local baseline manager are swallowed, leaving an empty list; results are
        /// sorted by gl_system before serialization.
        /// </summary>
        public ActionResult GetProductVersions(string type)
        {
            List<UpdateResult> updateResults = new List<UpdateResult>();
            try
            {
                var baseLineLocalManager = new BaseLineLocalManager();
                updateResults = baseLineLocalManager.GetProductVersions();
            }
            catch (Exception)
            {
            }
            var results = Json(updateResults.OrderBy(x => x.gl_system));
            return results;
        }


        [HttpPost]
        public ActionResult DownloadUpdate([FromBody] UpdateResultList updateResultList)
        {            
            var updaterManager = new UpdaterManager();
            try
            {
                // Downloads run one after another; an exception stops the loop and is rethrown, so
                // updates before the failing item stay downloaded.
                foreach (var item in updateResultList.UpdateResult)
                {
                    updaterManager.DownloadUpdates(item);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return Json("Ok");
        }

        [HttpPost]
        public ActionResult Diagnose([FromBody] UpdateResult updateResult)
        {
            var updaterManager = new UpdaterManager();
            // When the manager reports not ready, its message is returned in place of "Ok", so the
            // client tells the two outcomes apart by the string.
            var resultado = updaterManager.IsAbleToUpdate(updateResult);
            if (!resultado.updateready)
            {
                return Json(resultado.message);
            }
            return Json("Ok");
        }

        [HttpPost]
        public ActionResult Update([FromBody] UpdateResultList updateResultList)
        {
            InstallerProductWrapperList installerProducts = new InstallerProductWrapperList();
            var updaterManager = new UpdaterManager();            

            try
            {
                foreach(var item in updateResultList.UpdateResult)
                {
                    // Each installer model is copied into an InstallerProductExtend with Params
                    // set to null, so the client receives only the listed fields.
                    var installerTuple = updaterManager.Update(item);
                    List<InstallerProductExtend> eProducts = new List<InstallerProductExtend>();
                    installerTuple.listaInstaladorObjectModel.ForEach(x => eProducts.Add(new InstallerProductExtend
                    {
                        Active = x.Active,
                        ID = x.ID,
                        InstallerName = x.InstallerName,
                        Params = null,
                        ProductName = x.ProductName,
                        SystemVersionId = x.SystemVersionId,
                        Tags = x.Tags,
                        Timestamp = x.Timestamp,
                        Version = x.Version
                    }));
                    installerProducts.InstallerProductWrappers.Add(new InstallerProductWrapper
                    {
                        InstallerProducts = eProducts,
                        StrTempPath = installerTuple.strTempPath,
                        System = item.Producto,
                        Version = item.gl_versionUpdate,
                        InstallerProductsLength = installerTuple.listaInstaladorObjectModel.Count(),
                        InstallationType = item.TipoInstalacion
                    });
                }

                // With exactly two systems, installers whose name contains "sdk" or "componentes"
                // (case-insensitive) are dropped from the first system only, and its count is
                // lowered to match; for example, 6 installers with 2 matches leave 4. With one or
                // three systems nothing is removed.
                if (installerProducts.InstallerProductWrappers.Count() == 2)
                {
                    var removeList = installerProducts.InstallerProductWrappers[0].InstallerProducts.Where(x => x.ProductName.ToLowerInvariant().Contains("sdk") || x.ProductName.ToLowerInvariant().Contains("componentes")).ToList();
                    // Removal matches on ID, so every entry sharing an ID with a matching
                    // installer is removed too.
                    installerProducts.InstallerProductWrappers[0].InstallerProducts.RemoveAll(x => removeList.Any(y => y.ID == x.ID));
                    installerProducts.InstallerProductWrappers[0].InstallerProductsLength = installerProducts.InstallerProductWrappers[0].InstallerProductsLength - removeList.Count();
                }         
            }
            catch (Exception e)
            {
                throw e;
            }
            // Counts the requested systems, which equals the number of wrappers because each item
            // adds one.
            installerProducts.SystemsLength = updateResultList.UpdateResult.Count();

            var result = Json(installerProducts);

            return result;
        }

        [HttpPost]
        public ActionResult InstallIndividualUpdate([FromBody] InstallerProductWrapper installerProduct)
        {
            var updaterManager = new UpdaterManager();
            // Runs the installer at Index with the wrapper's settings; the returned string is kept
            // for CompleteInstallation.
            var response = updaterManager.InstallIndividualUpdate(installerProduct.InstallerProducts[installerProduct.Index], installerProduct.StrTempPath, installerProduct.SqlInstance, installerProduct.SqlPass, installerProduct.IsSQLUpdate, installerProduct.System, installerProduct.Version, installerProduct.InstallationType, installerProduct.InstallServiceSupportProcess,installerProduct.SynkWithWOpen, !installerProduct.userId.HasValue ? 0 : installerProduct.userId.Value);
            pathTempInstaller = response;
            return Json("Ok");
        }

        [HttpPost]
        public ActionResult CompleteInstallation([FromBody] CompleteInstallationParam param)
        {
            var updaterManager = new UpdaterManager();
            // Any path sent by the client is replaced with the one stored by the last
            // InstallIndividualUpdate, which stays empty until that action has run.
            param.InstallationPath = pathTempInstaller;
            updaterManager.CompleteInstallation(param);
            return Json("Ok");
        }

        [HttpPost]
        public ActionResult DiagnoseAndRepairAfterUpdate([FromBody] UpdateResult updateResult)
        {            
            var updaterManager = new UpdaterManager();
            // The system, version, installation type and diagnostic type are passed separately,
            // along with the whole update result.
            updaterManager.DiagnoseAndRepairAfterUpdate(updateResult.gl_system, updateResult.gl_versionUpdate, updateResult.gl_installationType, updateResult.gl_diagnosticType,updateResult);
            return Json("Ok");
        }

        [HttpPost]
        public ActionResult IsSystemInUse([FromBody] string system)
        {
            var updaterManager = new UpdaterManager();
            var result = false;
            try {
                result = updaterManager.IsSystemInUse(system);

            }
            catch (Exception e)
            {
                throw e;
            }
            return Json(result);
        }


        [HttpPost]
        public bool IsServerInstallation([FromBody] string System)
        {
            var installerUpdateManager = new UpdaterManager();
            // Returns a plain bool rather than a JsonResult; ASP.NET Core still writes it as the
            // response body.
            return installerUpdateManager.IsServerInstallation(System);
        }
    }
}
