/*
 * Background job that polls about every six minutes to download and install product updates. Each
 * pass first finds installed products whose download mode is automatic and checks them for new
 * versions or installable service packs. It starts silent installer downloads for them unless a
 * PelvefenDownloader process is running. It then reads the automatic update schedule and keeps the
 * products whose slot for today has passed and that have something new. For each matching
 * installed system it runs a service pack update or a full update, or, when pelvefen itself has a
 * newer version, logs and shows a one-time notice instead. Results go to the update log and to
 * telemetry, and any exception ends the pass silently.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Utils;

using Britevex.Diagnostic.Core;
using Britevex.Diagnostic.Core.Scheduler;

using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Schema.EnumLists;
using static Britevex.Diagnostic.Schema.Params_Results.GetDownloadMode;
using Britevex.Diagnostic.Tracking;

using Britevex.Diagnostic.WebApp.Controllers;

using DiagnoserMessages;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting;
using Microsoft.Win32;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using TrackingSchema = Microsoft.ApplicationInsights.DataContracts;

namespace Britevex.Diagnostic.WebApp
{
    
    /// <summary>
    /// Servicio para lanzar la descarga e instalación de actualizaciones de los productos
    /// </summary>
    class UpdateServices : IHostedService
    {
        /// <summary>
        /// The host awaits StartAsync before it serves requests, so the polling loop runs apart.
        /// </summary>
        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Runs the loop on the thread pool without awaiting it, so the returned task is
            // already complete.
            Task.Run(() => RunAsync(cancellationToken));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Each pass builds fresh managers and lists, so nothing carries over between passes except
        /// hrValidarTemp.
        /// </summary>
        private async Task RunAsync(CancellationToken cancellationToken)
        {
            #region Assignment /*INICIALIZE*/
            // Holds the most recently scheduled time for today; it is compared with
            // msgControl.json so the "update pelvefen first" notice is raised once per slot.
            DateTime hrValidarTemp = new DateTime();
            #endregion
            #region onStart
            // The token is checked only here, at the top of each pass; the six-minute waits below
            // don't observe it.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                    // Reread on every pass; both the automatic-download step and the update checks
                    // work from this list.
                    List<DownloadData> productList = baseLineLocalManager.DownloadMode();

                    List<SystemToUpdate> productToUpdateList = new List<SystemToUpdate>();

                    // Keeps only products with Installed equal to 1 and a download mode of
                    // "automatica", compared case-insensitively. The schedule step below checks
                    // other products itself.
                    productList.Where(x => x.Installed == 1 && x.DownloadMode.ToLowerInvariant() == "automatica")
                        .ToList()
                        .ForEach(x => {
                            SystemToUpdate systemToUpdate = IsUpdateAvailable(baseLineLocalManager, x.Product);
                            productToUpdateList.Add(systemToUpdate);
                        });

                    // Downloads are skipped while PelvefenDownloader is running, so two downloads
                    // never run at once.
                    if (!ProcessUtil.ProcessExist("PelvefenDownloader"))
                    {
                        productToUpdateList.Where(x => x.ExistsNewVersion)
                            .ToList()
                            .ForEach(x => {
                                // An installer already on disk for that version is not downloaded
                                // again, so later passes repeat neither the download nor its
                                // trace.
                                if (!baseLineLocalManager.IsDownloadedInstaller(x.Product, x.NewVersion))
                                {
                                    baseLineLocalManager.DownloadProductInstaller(x.Product, x.NewVersion, "", true);

                                    TrackingUtil.TrackTrace(new TrackingSchema.TraceTelemetry
                                    {
                                        Message = $"Se lanzo la descarga silenciosa para el producto {x.Product} versión {x.NewVersion}",
                                        Timestamp = DateTime.Now,
                                        SeverityLevel = TrackingSchema.SeverityLevel.Information
                                    });
                                }
                            });
                    }

                    var updateManager = new AutomaticUpdateManager();
                    var configurationAutomaticUpdate = updateManager.getUpdateConfiguration();
                    List<string> productosActivos = new List<string>();
                    // Maps each product that is due now to the user id passed to the update calls.
                    // The id is 0 when the schedule has none or it doesn't parse.
                    Dictionary<string, int> dcProductoUSuario = new Dictionary<string, int>();
                    // Read once, so every scheduled slot in this pass is compared with the same
                    // moment.
                    DateTime fechaActual = DateTime.Now;

                    // A null configuration means there is no schedule. The pass waits six minutes
                    // and restarts, skipping the wait at the end of the loop so the delay isn't
                    // doubled.
                    if (configurationAutomaticUpdate == null)
                    {
                        await Task.Delay(360000);
                        continue;
                    }

                    // day is matched against the DayOfWeek number as text, where Sunday is "0" and
                    // Saturday is "6". On a Wednesday, only entries with day "3" are kept.
                    configurationAutomaticUpdate.products.Where(c => c.day == ((int)fechaActual.DayOfWeek).ToString())
                        .ToList()
                        .ForEach(oneProduct => {
                            // hour is expected as "HH:mm", so "14:30" gives today at 14:30:01. A
                            // value without a colon, or with non-numeric parts, throws and ends
                            // the whole pass in the catch below.
                            string[] hora = oneProduct.hour.Split(":");
                            DateTime tiempoConfigurado = new DateTime(fechaActual.Year, fechaActual.Month, fechaActual.Day, int.Parse(hora[0]), int.Parse(hora[1]), 1);
                            // Assigned for every product scheduled today, whether or not it is
                            // due. After the loop it holds the slot of the last such entry in
                            // configuration order.
                            hrValidarTemp = tiempoConfigurado;

                            // Reuses the check from the automatic-download step when the product
                            // was part of it; otherwise, as for manual-mode products, it checks
                            // now.
                            SystemToUpdate systemToUpdate = (productToUpdateList.Find(p => p.Product == oneProduct.productDescription) ?? IsUpdateAvailable(baseLineLocalManager, oneProduct.productDescription));

                            // A product is due on every pass from its slot until midnight, as long
                            // as an update is still available.
                            if (tiempoConfigurado <= fechaActual
                                && systemToUpdate.ExistsNewVersion)
                            {
                                productosActivos.Add(oneProduct.productDescription);

                                int intUsuarioId = 0;

                                if (!String.IsNullOrEmpty(oneProduct.userId))
                                {
                                    // A userId that doesn't parse leaves the id at 0.
                                    int.TryParse(oneProduct.userId, out intUsuarioId);
                                }

                                // Add throws when the same product appears twice for the same day,
                                // which ends the pass in the catch below.
                                dcProductoUSuario.Add(oneProduct.productDescription, intUsuarioId);
                            }
                        });

                    if (productosActivos.Count > 0)
                    {
                        DiagnosticadorController diagnoser = new DiagnosticadorController();
                        // Calls the controller action directly to get the installed systems and
                        // their updatable versions.
                        IActionResult diagnoserIAction = diagnoser.GetSystemProductVersion();

                        if (diagnoserIAction is OkObjectResult)
                        {
                            API.LinkSystemsController linkSystemsController = new API.LinkSystemsController();
                            // The Ok value is cast to the expected list; any other type throws and
                            // ends the pass.
                            var diagnoserResult = (List<GetDataInstallProductVersionResult>)((diagnoserIAction as OkObjectResult)).Value;

                            foreach (var oneSystem in diagnoserResult)
                            {
                                string alternativeProduct = "";

                                // Contabilidad and Bancos are treated as a pair: a system is
                                // processed when it or its partner is due. Other products get an
                                // empty partner and need their own schedule entry.
                                switch (oneSystem.Product)
                                {
                                    case "Contabilidad":
                                        alternativeProduct = "Bancos";
                                        break;
                                    case "Bancos":
                                        alternativeProduct = "Contabilidad";
                                        break;
                                }

                                if (!productosActivos.Contains(oneSystem.Product)
                                    && !productosActivos.Contains(alternativeProduct))
                                {
                                    continue;
                                }

                                // These two steps give both partners a user id from whichever one
                                // is due. Example: with only Bancos scheduled for user 7, the
                                // Contabilidad system skips this step, and the next step adds
                                // Contabilidad with 7.
                                if (!String.IsNullOrEmpty(alternativeProduct) && !dcProductoUSuario.ContainsKey(alternativeProduct))
                                {
                                    dcProductoUSuario.Add(alternativeProduct, dcProductoUSuario[oneSystem.Product]);
                                }

                                if (!String.IsNullOrEmpty(oneSystem.Product) && !dcProductoUSuario.ContainsKey(oneSystem.Product))
                                {
                                    dcProductoUSuario.Add(oneSystem.Product, dcProductoUSuario[alternativeProduct]);
                                }

                                BaseLineLocalManager baselineLocalManager = new BaseLineLocalManager();
                                string versionText = oneSystem.Version;

                                GetFullDataSystemResult productsInstalled = baselineLocalManager.FullDataProductsInstalled();

                                if (productsInstalled.SystemListResult.Count > 0)
                                {
                                    foreach (GetFullDataSystemResult.FullDataSystemResult oneProduct in productsInstalled.SystemListResult)
                                    {
                                        // The installed list is reread for each system. The last
                                        // entry with this name and a non-empty service pack wins,
                                        // so the log shows "version SP".
                                        if (oneProduct.Name == oneSystem.Product && !String.IsNullOrEmpty(oneProduct.SpString))
                                        {
                                            versionText = oneProduct.Version + " " + oneProduct.SpString;
                                        }
                                    }
                                }

                                string versionActualizableText = oneSystem.versionActualizable;

                                string[] versionActualizableArr = versionActualizableText.Split(".");

                                if (versionActualizableArr.Length >= 4)
                                {
                                    versionActualizableText = "";

                                    for (int i = 0; i < 3; i++)
                                    {
                                        versionActualizableText += (versionActualizableText == "") ? versionActualizableArr[i] : "." + versionActualizableArr[i];
                                    }
                                }

                                (bool SPInstallable, GetFullDataSystemResult.FullDataSystemResult newSP)
                                    = baselineLocalManager.IsServicePackInstallableInNotInstalledVersion(oneSystem.Product, versionActualizableText);

                                // When a service pack can be installed on that version, the log
                                // shows the pack's version and service pack text instead.
                                // versionText and versionActualizableText are used only in the
                                // full-update log text.
                                if (SPInstallable)
                                {
                                    versionActualizableText = newSP.Version + " " + newSP.SpString;
                                }

                                (bool ExistsPelvefenUpdate, string PelvefenNewVersion) = baseLineLocalManager.ExistsPelvefenNewVersion();

                                // An empty updatable version takes the service pack path with the
                                // current version; nothing is written to the update log in this
                                // branch.
                                if (String.IsNullOrEmpty(oneSystem.versionActualizable))
                                {
                                    Response<bool> result = linkSystemsController.UpdateServicePackProcessAsync(oneSystem.Product
                                        , oneSystem.Version
                                        , dcProductoUSuario[oneSystem.Product]
                                        , true);
                                }
                                else if (ExistsPelvefenUpdate)
                                {
                                    // Stays true unless msgControl.json already holds this pass's
                                    // slot, and it gates both the file write and the notice.
                                    bool validar = true;
                                    string pathControlMsg = Path.Combine(BritevexUtil.GetPelvefenBasePath(), "msgControl.json");

                                    if (File.Exists(pathControlMsg))
                                    {
                                        using (StreamReader r = new StreamReader(pathControlMsg))
                                        {
                                            var jsonString = r.ReadToEnd();
                                            var m = JsonConvert.DeserializeObject<dataModel>(jsonString);

                                            // The notice is suppressed when the stored hour equals
                                            // this pass's slot; otherwise the file is (re)written
                                            // with the slot.
                                            if (m.Hour == hrValidarTemp)
                                            {
                                                validar = false;
                                            }
                                        }
                                    }

                                    if (validar)
                                    {
                                        var _data = new dataModel
                                        {
                                            Hour = hrValidarTemp
                                        };
                                        // CreateText overwrites any previous content, so the file
                                        // holds only the latest slot.
                                        using (StreamWriter file = File.CreateText(pathControlMsg))
                                        {
                                            JsonSerializer serializer = new JsonSerializer();
                                            serializer.Serialize(file, _data);
                                        }
                                    }

                                    if (validar)
                                    {
                                        TrackingUtil.TrackTrace(new TrackingSchema.TraceTelemetry
                                        {
                                            Message = "Esta disponible un nueva versión de " + oneSystem.Product + " pero es necesario antes actualizar pelvefen",
                                            Timestamp = DateTime.Now,
                                            SeverityLevel = TrackingSchema.SeverityLevel.Information
                                        });

                                        GetLogUpdateRegisterResult logData = new GetLogUpdateRegisterResult
                                        {
                                            horaInicial = DateTime.Now,
                                            text = "Es necesario actualizar pelvefen® a la versión " + PelvefenNewVersion + " para poder llevar acabo instalaciones o actualizaciones de los sistemas BriteVex",
                                            horaFinal = DateTime.Now,
                                            resultado = "El producto " + oneSystem.Product + " no se actualizó"
                                        };

                                        updateManager.addRegisterToLog(logData);

                                        // The two UpdateMessage calls bracket the insert. The
                                        // first deactivates the newest earlier active notice. The
                                        // second runs five seconds after SetMessage and
                                        // deactivates the notice just added, since it now has the
                                        // highest active MessageID. Each call blocks this loop for
                                        // five seconds.
                                        DiagnoserMessageConext.UpdateMessage();
                                        DiagnoserMessageConext.SetMessage("Es necesario actualizar pelvefen® a la versión " + PelvefenNewVersion + " para poder llevar acabo instalaciones o actualizaciones de los sistemas BriteVex", DiagnoserImageTypeEnum.INFO, 0);
                                        DiagnoserMessageConext.UpdateMessage();
                                    }
                                }
                                else
                                {
                                    // Timing starts before the update call; the outcome branch
                                    // below fills in horaFinal and resultado.
                                    GetLogUpdateRegisterResult logData = new GetLogUpdateRegisterResult
                                    {
                                        horaInicial = DateTime.Now,
                                        text = "Actualización del producto " + oneSystem.Product + " de la versión " + versionText + " a la versión " + versionActualizableText + "."
                                    };

                                    TrackingUtil.TrackTrace(new TrackingSchema.TraceTelemetry
                                    {
                                        Message = "Inicio del proceso automático de actualización del producto " + oneSystem.Product + ".",
                                        Timestamp = DateTime.Now,
                                        SeverityLevel = TrackingSchema.SeverityLevel.Information
                                    });

                                    // The returned Response carries the success flag and messages
                                    // used below; the user id comes from dcProductoUSuario.
                                    Response<bool> result = linkSystemsController.UpdateProcessAsync(oneSystem.Product
                                        , oneSystem.InstallServiceSupportProcess
                                        , oneSystem.SynkWithWOpen
                                        , dcProductoUSuario[oneSystem.Product]);

                                    if (!result.success)
                                    {
                                        TrackingUtil.TrackTrace(new TrackingSchema.TraceTelemetry
                                        {
                                            Message = "Ocurrió un error al actualizar el produto " + oneSystem.Product + ".",
                                            Timestamp = DateTime.Now,
                                            SeverityLevel = TrackingSchema.SeverityLevel.Information
                                        });

                                        // On failure, every message from the response is copied
                                        // into the log details.
                                        foreach (ResponseMessage oneMessage in result.messages)
                                        {
                                            logData.details.Add(oneMessage.message);
                                        }

                                        logData.resultado = "Falló la actualización del producto.";

                                        logData.horaFinal = DateTime.Now;
                                    }
                                    else
                                    {
                                        TrackingUtil.TrackTrace(new TrackingSchema.TraceTelemetry
                                        {
                                            Message = "Finalizado del proceso automático de actualización del producto " + oneSystem.Product + ".",
                                            Timestamp = DateTime.Now,
                                            SeverityLevel = TrackingSchema.SeverityLevel.Information
                                        });

                                        logData.resultado = "Producto actualizado correctamente.";

                                        logData.horaFinal = DateTime.Now;
                                    }

                                    // Written for both outcomes, so each full-update attempt
                                    // leaves exactly one log entry.
                                    updateManager.addRegisterToLog(logData);
                                }
                            }
                        }
                        else
                        {
                            // Waits here and skips the end-of-loop delay, so a failed lookup still
                            // waits six minutes only once.
                            await Task.Delay(360000);
                            continue;
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Reached after a normal pass or a swallowed exception; the two continue
                // statements above skip it after their own wait.
                await Task.Delay(360000);
            }
            #endregion
        }

        /// <summary>
        /// Shape of msgControl.json, holding the slot for which the pelvefen notice was last shown.
        /// </summary>
        public class dataModel
        {
            public DateTime Hour { get; set; }
        }

        /// <summary>
        /// Completes immediately and does not signal the polling loop.
        /// </summary>
        public Task StopAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Reports an update when the baseline check finds a new version, or else when a service
        /// pack is installable, in which case NewVersion is the pack's version. Example: with no
        /// new version but an installable pack 5.2.1, it returns ExistsNewVersion true and
        /// NewVersion "5.2.1".
        /// </summary>
        private SystemToUpdate IsUpdateAvailable(BaseLineLocalManager baseLineLocalManager, string product)
        {
            BritevexUtil.UpdateResult updateResult = baseLineLocalManager.IsUpdateAvailable(product);

            if (!updateResult.ExisteNuevaVersion)
            {
                (bool IsInstallable, GetFullDataSystemResult.FullDataSystemResult SP) = baseLineLocalManager.IsServicePackInstallable(product);
                if (IsInstallable)
                {
                    updateResult.ExisteNuevaVersion = true;
                    updateResult.VersionNueva = SP.Version;
                }
            }

            return new SystemToUpdate
            {
                Product = product,
                ExistsNewVersion = updateResult.ExisteNuevaVersion,
                NewVersion = updateResult.VersionNueva
            };
        }
    }
}
