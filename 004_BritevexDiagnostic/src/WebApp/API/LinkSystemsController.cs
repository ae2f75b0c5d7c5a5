/*
 * Exposes installation, download, update and validation endpoints that mostly coordinate other
 * controllers and managers instead of doing the work themselves. Requests are routed by product
 * name. The named application products go through InstallProcessLorlerelProduct and
 * DownloadProductInstaller, while NET FRAMEWORK, SQL SERVER and SQL SERVER MANAGEMENT STUDIO have
 * their own install and download helpers. Updates enter through UpdateProcess, which picks
 * UpdateServicePackProcessAsync for four-part versions and UpdateProcessAsync otherwise; the full
 * update runs the service pack step after each installer group. Progress goes out through paired
 * DiagnoserMessageConext calls and TrackingUtil traces, and results return as Response objects
 * with a success flag and a message list. ValidateServerLorlerelProduct stores a session path that
 * a later terminal install of FacturaElectronica reads and removes.
 */
using System;
using System.Collections.Generic;
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.WindowsRegistry;
using Britevex.Diagnostic.Core;
using Britevex.Diagnostic.Core.Diagnostic;
using Britevex.Diagnostic.Core.DiagnoserFactory.Interface;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.Entities;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Schema.EnumLists;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Win32;
using Newtonsoft.Json;
using Britevex.Diagnostic.WebApp.API.Base;
using Britevex.Diagnostic.WebApp.Controllers;
using Britevex.Diagnostic.WebApp.UpdateDispatcher;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Britevex.Diagnostic.Common.Install;
using Britevex.Diagnostic.Common.SQL;
using Microsoft.ApplicationInsights.DataContracts;
using Britevex.Diagnostic.Tracking;
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Core.Middleware;
using Microsoft.AspNetCore.Http;
using System.Linq;
using AdysTech.CredentialManager;
using System.Net;
using Britevex.Diagnostic.Core.Middleware.API;
using System.Text.RegularExpressions;
using Britevex.Diagnostic.Core.Scheduler;
using Britevex.Diagnostic.WebApp.DiagnoserMessage;
using DiagnoserMessages;
using System.Globalization;
using Britevex.Diagnostic.WebApp.Properties;
using Britevex.Diagnostic.Core.InstallerFactory.Interface;

namespace Britevex.Diagnostic.WebApp.API
{
    /// <summary>
    /// Actions here create BaseLineLocalController, ActualizadorController and
    /// DiagnosticadorController directly and branch on the ActionResult type those controllers
    /// return. A JsonResult generally means the step worked, and an ObjectResult generally carries
    /// an error string. Changing the result types of those controllers therefore changes which
    /// branches run here.
    /// </summary>
    public class LinkSystemsController : BaseAPIController
    {
        /// <summary>
        /// Gets a json response for the server connection validation
        /// </summary>
        [HttpPost]
        [Route("CheckSQLConnection/")]
        public IActionResult CheckSQLConnection([FromBody] CheckSQLConnectionParams parameters)
        {
            // A new manager is created for each call. The Data flag arrives as a string, and only
            // the exact lowercase text "true" turns it on, so "True" or "1" count as false.
            BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
            bool result = baseLineLocalManager.CheckSQLConnection(
                parameters.IpServer,
                parameters.Instance,
                parameters.User,
                parameters.Password,
                parameters.Product,
                parameters.Data == "true",
                parameters.InstallationType,
                true);

            // The raw boolean comes back with HTTP 200 whether the connection works or not, so
            // callers must read the body rather than the status code.
            return Ok(result);
        }

        /// <summary>
        /// Validates that the password meets the required characteristics
        /// </summary>
        [HttpPost("[action]")]
        public async Task<IActionResult> ValidateSQLPassword([FromBody] ValidateSQLPasswordParams parameters)
        {
            // One Response collects the outcome of both remote checks. When both pass it is
            // returned untouched, so success keeps the value Response starts with and the message
            // list stays empty.
            Response<string> response = new Response<string>();
            // The first check calls this application's own BaseLineLocal API through the current
            // request's scheme, host and path base. The password is escaped into the URL path so
            // that characters such as a slash or percent sign cannot split or corrupt the route;
            // for example, a/b is sent as a%2Fb.
            RequestParams requestParams = new RequestParams
            {
                method = RequestMethods.POST,
                contentType = "application/json",
                url = $"{Request.Scheme}://{Request.Host}{Request.PathBase}/api/BaseLineLocal/CheckPassword/" + Uri.EscapeDataString(parameters.Password)
            };

            Task<Response<string>> tValidateStructure = ServiceHelper.CallServiceAdvancedAsync(requestParams);

            Response<string> validateStructure = await tValidateStructure;

            // A transport or service failure is reported with a different message from a negative
            // answer, so the client can tell an unreachable validator from a rejected password.
            if (!validateStructure.success)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Error al validar la estructura del archivo"
                });

                return Ok(response);
            }

            // The structure check passes only when the data is exactly the string true. Null, an
            // empty string or "True" all fall into this rejection.
            if (validateStructure.data != "true")
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "El password no cumple con las caracteristicas requeridas"
                });

                return Ok(response);
            }

            // The same RequestParams object is reused for the second call, so the method and
            // content type carry over. Only the URL is replaced, and the password now travels as a
            // JSON-serialized string in the body instead of in the path.
            requestParams.url = $"{Request.Scheme}://{Request.Host}{Request.PathBase}/api/BaseLineLocal/ValidCharacterInPassword/";
            requestParams.preFormatedParameters = JsonConvert.SerializeObject(parameters.Password);

            Task<Response<string>> tValidateCharactersPassword = ServiceHelper.CallServiceAdvancedAsync(requestParams);

            Response<string> validateCharactersPassword = await tValidateCharactersPassword;

            if (!validateCharactersPassword.success)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Error al validar la los caracteres de la contraseña"
                });

                return Ok(response);
            }

            // As with the first check, only the exact string true counts as valid characters; any
            // other reply rejects the password.
            if (validateCharactersPassword.data != "true")
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "El password contiene caracteres invalidos"
                });

                return Ok(response);
            }

            return Ok(response);
        }

        /// <summary>
        /// Validates the product prerequisites
        /// </summary>
        [HttpPost("[action]")]
        public async Task<IActionResult> ValidatePrerequisitesInstallationProduct([FromBody] ValidatePrerequisitesInstallationProductParams parameters)
        {
            // The result of the remote prerequisite check is passed through in data. The SQL
            // restart logic below can still turn the whole call into a failure.
            Response<string> response = new Response<string>();
            RequestParams requestParams = new RequestParams
            {
                method = RequestMethods.POST,
                contentType = "application/json",
                url = $"{Request.Scheme}://{Request.Host}{Request.PathBase}/api/BaseLineLocal/ValidatePrerequisitesInstallationProduct/"
            };

            // System, Version and InstallationType go into the POST parameters collection, not
            // into the URL as the password did above.
            requestParams.parameters.Add("System", parameters.System);
            requestParams.parameters.Add("Version", parameters.Version);
            requestParams.parameters.Add("InstallationType", parameters.InstallationType);

            Task<Response<string>> tValidations = ServiceHelper.CallServiceAdvancedAsync(requestParams);

            Response<string> validations = await tValidations;

            // If the remote prerequisite check fails at the transport or service level, the method
            // stops before any SQL restart logic runs.
            if (!validations.success)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Error al validar los prerequisitos del producto"
                });

                return Ok(response);
            }

            // The SQL restart step applies only when Other contains sql server in any casing and
            // System is not facturaelectronica. Both Other and System must be non-null here,
            // because ToLowerInvariant is called on each.
            if (parameters.Other.ToLowerInvariant().Contains("sql server")
                && parameters.System.ToLowerInvariant() != "facturaelectronica")
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();

                // When only SQL is being installed, the restart check runs unconditionally.
                // Otherwise it runs only when GetSqlInstanceList finds no local instance, so a
                // machine that already has any SQL instance skips it.
                if (parameters.IsSQLOnly)
                {
                    // IsRestarted_SetRestart returns a pair. Item1 false means the flow must stop,
                    // and Item2 carries the text shown to the user as the error.
                    var IsRestarted = baseLineLocalManager.IsRestarted_SetRestart(parameters.Other);
                    if (!IsRestarted.Item1)
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = IsRestarted.Item2
                        });

                        return Ok(response);
                    }
                }
                else
                {
                    List<string> sqlInstanceList = SQLUtil.GetSqlInstanceList();

                    if (!sqlInstanceList.Any())
                    {
                        var IsRestarted = baseLineLocalManager.IsRestarted_SetRestart(parameters.Other);

                        if (!IsRestarted.Item1)
                        {
                            response.success = false;
                            response.messages.Add(new ResponseMessage
                            {
                                type = MessageType.Error,
                                message = IsRestarted.Item2
                            });

                            return Ok(response);
                        }
                    }
                }
            }

            // On success the prerequisite service's data is returned unchanged, even when the
            // restart branch above ran and passed.
            response.data = validations.data;

            return Ok(response);
        }

        /// <summary>
        /// Generates a diagnostic response
        /// </summary>
        [HttpPost("[action]")]
        public IActionResult DiagnosticProcess([FromBody] InstallProcessParams parameters)
        {
            // The nested controller receives this controller's ControllerContext, so it works
            // against the same HTTP context as the current request.
            BaseLineLocalController baseLineLocalController = new BaseLineLocalController { ControllerContext = ControllerContext };
            // JsonInit is called with its last two flags set to true. Its result is serialized
            // here and returned as one string value, so the client gets JSON text inside the body.
            var result = baseLineLocalController.JsonInit(parameters.Product, parameters.Version, parameters.InstallationType, parameters.ProductType, true, true);
            var text = JsonConvert.SerializeObject(result);
            return Ok(text);
        }

        /// <summary>
        /// Process to download the product installer
        /// </summary>
        [HttpPost("[action]")]
        public IActionResult DownloadProduct([FromBody] InstallProcessParams parameters)
        {
            var response = new Response<string>();

            try
            {
                // Routing uses the exact product name. The six AditionalProducts entries are
                // compared through nameof, so renaming an enum member changes the request value
                // that is accepted. The three other products are matched by literal uppercase
                // strings.
                switch (parameters.Product)
                {
                    case nameof(AditionalProducts.Contabilidad):
                    case nameof(AditionalProducts.Bancos):
                    case nameof(AditionalProducts.Comercial):
                    case nameof(AditionalProducts.Nominas):
                    case nameof(AditionalProducts.ComercialStartPro):
                    case nameof(AditionalProducts.FacturaElectronica):
                        // A ProductType equal to the Repair name downloads the repair folder
                        // instead of the installer. Any other ProductType downloads the product
                        // installer with the existing-file check left on, so an installer that is
                        // already present is not fetched again.
                        response = parameters.ProductType == DiagnosticType.Repair.ToString() ?
                                    DownloadRepairFolder(parameters.Product) :
                                    DownloadProductInstaller(parameters);
                        break;
                    case "NET FRAMEWORK":
                    case "SQL SERVER":
                    case "SQL SERVER MANAGEMENT STUDIO":
                        response = DownloadOtherProductsInstaller(parameters);
                        break;
                    default:
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "El producto seleccionado no cuenta con proceso de instalación."
                        });
                        break;
                }
            }
            catch (CallRestException)
            {
                // CallRestException is caught before the general handler, so remote-service
                // outages get a connectivity message instead of the raw exception text. Any other
                // exception sends its Message to the client unchanged, still with HTTP 200.
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "El servidor no responde, revisa si cuentas con conexión a internet de lo contrario espere unos minutos e intenta de nuevo."
                });
            }
            catch (Exception ex)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = $"{ex.Message}"
                });
            }

            return Ok(response);
        }

        /// <summary>
        /// Process to install individual product
        /// </summary>
        [HttpPost("[action]")]
        public async Task<IActionResult> InstallProcess([FromBody] InstallProcessParams parameters)
        {
            Response<string> response = new Response<string>();

            switch (parameters.Product)
            {
                case nameof(AditionalProducts.Contabilidad):
                case nameof(AditionalProducts.Bancos):
                case nameof(AditionalProducts.Comercial):
                case nameof(AditionalProducts.Nominas):
                case nameof(AditionalProducts.ComercialStartPro):
                case nameof(AditionalProducts.FacturaElectronica):
                    // For the named products the install is wrapped in status messages. A begin
                    // message is posted before the call, and afterwards either the end message or
                    // the first error message from the response.
                    DiagnoserMessageConext.UpdateMessage();
                    DiagnoserMessageConext.SetMessage(Resource.strInstallBegin + " " + parameters.Product + " " + parameters.Version, DiagnoserImageTypeEnum.INFO, 0);
                    response = await InstallProcessLorlerelProduct(parameters, false);
                    DiagnoserMessageConext.UpdateMessage();
                    if (response.success)
                        DiagnoserMessageConext.SetMessage(Resource.strInstallEnd + " " + parameters.Product + " " + parameters.Version, DiagnoserImageTypeEnum.OK, 0);
                    else
                        DiagnoserMessageConext.SetMessage(response.messages.FirstOrDefault().message, DiagnoserImageTypeEnum.ERROR, 0);
                    DiagnoserMessageConext.UpdateMessage();
                    break;
                // The other products skip the status messages entirely. SSMS receives only the
                // language and version, while SQL SERVER and NET FRAMEWORK get the whole parameter
                // object.
                case "NET FRAMEWORK":
                    response = InstallProcessOthersProductNetFramework(parameters);
                    break;
                case "SQL SERVER":
                    response = InstallProcessOthersProductSQL(parameters);
                    break;
                case "SQL SERVER MANAGEMENT STUDIO":
                    response = InstallProcessOthersProductSMSS(parameters.SQLLanguage, parameters.Version);
                    break;
                // An unknown product name returns at once with an error message, without touching
                // any installer.
                default:
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = "El producto seleccionado no cuenta con proceso de instalación."
                    });
                    return Ok(response);
            }

            return Ok(response);
        }

        [HttpGet]
        [Route("ValidateServerSPProduct/")]
        public IActionResult ValidateServerSPProduct(string product, string version, string spVersion = "", string ServerIp = "")
        {
            Response<string> response = new Response<string>();
            // An explicit spVersion takes precedence. When it is empty, the service pack version
            // is looked up for this product and version through
            // IsServicePackInstallableInNotInstalledVersion, and if that finds nothing the value
            // stays empty.
            string gettedSpVersion = spVersion;

            if (string.IsNullOrEmpty(gettedSpVersion))
            {
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                var result = baseLineLocalManager.IsServicePackInstallableInNotInstalledVersion(product, version);
                gettedSpVersion = result.Item1 ? result.Item2.SpVersion: gettedSpVersion;
            }

            string gettedServerIp = ServerIp;

            // Without a server IP, the address is read from the product's local configuration
            // through its diagnoser, using the Reporteador i\Terminal option path.
            if (string.IsNullOrEmpty(ServerIp))
            {
                IDiagnoser diagnoser = new Core.DiagnoserFactory.DiagnoserFactory().GetDiagnoser(product);

                gettedServerIp = diagnoser.GetSqlServerIp(diagnoser, @"Reporteador i\Terminal");
            }

            // Only a null version reaches this branch; an empty string goes on to the server
            // comparison. The branch returns success with Info data, so a missing service pack
            // does not block the caller.
            if (gettedSpVersion == null)
            {
                response.success = true;
                response.data = MessageType.Info.ToString();
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "No existe sp para la versión seleccionada"
                });

                return Ok(response);
            }

            // Any exception in the server comparison becomes a warning that names the server IP.
            // Its data is warring, which lets clients tell it apart from a version mismatch, whose
            // data is Error.
            try
            {
                response = _validateServerSPProduct(product, version, gettedSpVersion, gettedServerIp);
            }
            catch
            {
                response.success = false;
                response.data = MessageType.warring.ToString();
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.warring,
                    message = string.Format(Resource.msgServerValidationUnidentifiedError, gettedServerIp)
                });

                return Ok(response);
            }

            return Ok(response);
        }

        /// <summary>
        /// Asks the diagnostic service on the given server for its installed products and compares
        /// the entry for product with the expected version and service pack. Data is warring when
        /// the server cannot be read or lists nothing, Error when the product is missing or
        /// differs, and Info with success true on a match. UpdateServicePackProcessAsync aborts
        /// only when data equals Error.
        /// </summary>
        private Response<string> _validateServerSPProduct(string product, string version,string spVersion, string ipServer)
        {
            Response<string> response = new Response<string>();
            // The port is taken from the current request, so the server is expected to listen on
            // the same port as this instance. Port 64090, or no port at all (which includes a call
            // made without a request), falls back to 5000. For example, a request on 5001 queries
            // the server on 5001, and one on 64090 queries it on 5000.
            int? port = this.Request?.Host.Port;
            if (port == 64090 || !port.HasValue)
            {
                port = 5000;
            }

            // This URL always uses plain http, whatever scheme the incoming request had.
            string updateServiceFormat = $"http://{ipServer}:{port}/Diagnosticador/GetProductsInstalled";

            CallServiceParams callServiceParams = new CallServiceParams()
            {
                AuthorizationHeader = string.Empty,
                Format = Format.JSON,
                Parameters = new object[0],
                RequestUri = new Uri(updateServiceFormat),
                RestMethod = RestMethod.GET,
                TransactionKey = Guid.NewGuid()
            };

            GetFullDataSystemResult systemsData = null;
            string result = null;

            // Any failure in the REST call or in deserializing is swallowed. That leaves
            // systemsData null, and the next check turns it into a generic warning.
            try
            {
                result = ServiceHelper.CallRestService(callServiceParams);
                systemsData = JsonConvert.DeserializeObject<GetFullDataSystemResult>(result);
            }
            catch (Exception)
            {
                
            }

            if (systemsData == null)
            {
                var unidentifiedErrorText = "Ocurrio un error al validar si se encuentra instalado el service pack en el servidor.";
                response.success = false;
                response.data = MessageType.warring.ToString();
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.warring,
                    message = unidentifiedErrorText
                });

                return response;
            }

            // An empty product list counts as a failure with warring data, just like an unreadable
            // reply, so an unreachable or empty server does not stop a terminal update.
            if (!systemsData.SystemListResult.Any())
            {
                response.success = false;
                var unidentifiedErrorText = "Ocurrio un error al validar si se encuentra instalado el service pack en el servidor.";
                response.data = MessageType.warring.ToString();
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = unidentifiedErrorText
                });

                return response;
            }

            // The product is matched by exact, case-sensitive name against the server's list.
            var currentProduct = systemsData.SystemListResult.FirstOrDefault(x => x.Name == product);
            if(currentProduct != null)
            {
                // The condition reduces to: the version differs, or the service pack differs. For
                // example, expecting 12.1 with service pack 3 fails against a server at 12.1 with
                // service pack 2, and a server at 12.2 fails whatever its service pack.
                if (currentProduct.Version != version || (currentProduct.Version == version && currentProduct.SpVersion != spVersion))
                {
                    response.success = false;
                    var unidentifiedErrorText = "La versión de Service pack disponible es diferente a la instalada en el servidor, actualice el servidor antes de actualizar la terminal.";
                    response.data = MessageType.Error.ToString();
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = unidentifiedErrorText
                    });

                    return response;
                }
            }
            else
            {
                response.success = false;
                var unidentifiedErrorText = "No se encontró información del producto en el servidor, revise que la ip sea correcta.";
                response.data = MessageType.Error.ToString();
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = unidentifiedErrorText
                });

                return response;
            }      

            // Only a server entry with the same version and service pack reaches this point, and
            // it returns success with Info data.
            response.success = true;
            response.data = MessageType.Info.ToString();
            response.messages.Add(new ResponseMessage
            {
                type = MessageType.Error,
                message = "Versión encontrada en servidor"
            });

            return response;
        }

        /// <summary>
        /// Process to update individual service pack
        /// </summary>
        [NonAction]
        public Response<bool> UpdateServicePackProcessAsync(string productName, string productVersion, int userId = 0, bool IsUpdate = true)
        {
            // Builds the result of one service-pack install. When IsServicePackInstallable reports
            // nothing to install, this response is returned with no messages and its starting
            // success value, and nothing is logged.
            Response<bool> response = new Response<bool>();
            // Resource.Culture is set from the current UI culture, so the Resource strings used in
            // messages below come out in that culture.
            Resource.Culture = CultureInfo.CurrentUICulture;
            // The update-log manager is created up front because both the newer-version branch and
            // the final outcome write log entries through it.
            AutomaticUpdateManager automaticUpdateManager = new AutomaticUpdateManager();

            try
            {
                // A fixed brand prefix followed by a space is removed, so prefixed and bare
                // product names lead to the same lookups. Names without the prefix pass through
                // unchanged.
                productName = productName.Replace("BriteVex ", "");
                BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                // Item1 says whether a service pack is available. Item2 holds its Name, Version
                // and SpVersion, which drive every later step of this method.
                var result2 = baseLineLocalManager.IsServicePackInstallable(productName);

                if (result2.Item1)
                {
                    // If ExistsPelvefenNewVersion reports a newer version, the service pack is not
                    // installed. A trace and an update-log entry are written whatever userId is,
                    // and the call fails with a short error.
                    var resultPelvefen = baseLineLocalManager.ExistsPelvefenNewVersion();
                    if(resultPelvefen.Item1)
                    {
                        TrackingUtil.TrackTrace(new TraceTelemetry()
                        {
                            Message = $"Esta disponible el service pack de {result2.Item2} de {productName} {productVersion} pero es necesario antes actualizar pelvefen",
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });

                        var pelvefenLogRegister = new GetLogUpdateRegisterResult
                        {
                            horaInicial = DateTime.Now,
                            text = $"Es necesario actualizar pelvefen® a la versión {resultPelvefen.Item2} para poder llevar acabo instalaciones o actualizaciones de los sistemas BriteVex",
                            horaFinal = DateTime.Now,
                            resultado = $"El producto {productName} no se actualizó"
                        };

                        automaticUpdateManager.addRegisterToLog(pelvefenLogRegister);

                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "Versión de pelvefen incorrecta"
                        });

                        return response;
                    }

                    // Three strings are derived here. version is the pack's Version,
                    // productServicePackVersion is its SpVersion, and productVersionToString
                    // starts as SpVersion and becomes SpString when the not-installed lookup also
                    // succeeds. That last one appears only in messages and log text.
                    string version = result2.Item2.Version;
                    string productServicePackVersion = result2.Item2.SpVersion;
                    string productVersionToString = result2.Item2.SpVersion;
                    var result22 = baseLineLocalManager.IsServicePackInstallableInNotInstalledVersion(productName, version);
                    if (result22.Item1)
                    {
                        productVersionToString = result22.Item2.SpString;
                    }

                    // The diagnoser is chosen by the pack's product name rather than by
                    // productName, and the installation type is read from that product's registry
                    // path. Only a type whose text is exactly Terminal triggers the server check.
                    IDiagnoser diagnoser = new Core.DiagnoserFactory.DiagnoserFactory().GetDiagnoser(result2.Item2.Name);
                    string installType = diagnoser.GetInstallationType(diagnoser, diagnoser.GetRegistryPath()).ToString();

                    if (installType == "Terminal")
                    {
                        // Only Comercial terminals are compared with their server, against the
                        // version and SpVersion of the available pack. A terminal therefore cannot
                        // take a pack its server does not already have. Only Error data stops the
                        // install, so an unreachable server (warring data) lets the install
                        // continue.
                        if (productName.ToLowerInvariant().Equals("comercial"))
                        {
                            string ipServer = diagnoser.GetSqlServerIp(diagnoser, @"Reporteador i\Terminal");
                            var responseData = _validateServerSPProduct(result2.Item2.Name, version, productServicePackVersion, ipServer);
                            if (responseData.data == MessageType.Error.ToString())
                            {
                                var lastMessage = responseData.messages.Last();
                                // The last server message is traced and posted as an error status
                                // for this user, and all server messages are copied into the
                                // returned response.
                                message(lastMessage.message, userId);
                                response.success = false;
                                response.messages.AddRange(responseData.messages);
                                return response;
                            }
                        }
                    }

                    // IsSystemInUse is asked about the pack's product name. A non-JSON result
                    // means the check itself failed and stops the install; a JSON true means the
                    // system is running and also stops it.
                    ActualizadorController actualizadorController = new ActualizadorController();
                    var result = actualizadorController.IsSystemInUse(result2.Item2.Name);

                    if (!(result is JsonResult))
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = Resource.strSystemInUse + " " + productName + " " + productVersion + " " + productVersionToString
                        });

                        TrackingUtil.TrackTrace(new TraceTelemetry()
                        {
                            Message = $"Ocurrio un error al validar si el producto se encuentra en uso.",
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });

                        // Status messages are posted only when IsUpdate is true. The response
                        // messages and traces are produced either way.
                        if (IsUpdate)
                        {
                            DiagnoserMessageConext.UpdateMessage();
                            DiagnoserMessageConext.SetMessage(Resource.strErrorToBegin + productName + " " + productVersion + " " + productVersionToString + " - ", DiagnoserImageTypeEnum.ERROR, userId);
                            DiagnoserMessageConext.UpdateMessage();
                        }

                        return response;
                    }

                    if (result is JsonResult)
                    {
                        bool isSystemInUse = (bool)(result as JsonResult).Value;

                        if (isSystemInUse)
                        {
                            response.success = false;
                            response.messages.Add(new ResponseMessage
                            {
                                type = MessageType.Error,
                                message = Resource.strUseSystem + " " + productName
                            });

                            TrackingUtil.TrackTrace(new TraceTelemetry()
                            {
                                Message = $"El sistema {productName} se encuentra en uso, se detiene el proceso de instalación.",
                                Timestamp = DateTime.Now,
                                SeverityLevel = SeverityLevel.Information
                            });

                            if (IsUpdate)
                            {
                                DiagnoserMessageConext.UpdateMessage();
                                DiagnoserMessageConext.SetMessage(Resource.strUseSystem + " " + productName + " " + productVersion + " ", DiagnoserImageTypeEnum.ERROR, userId);
                                DiagnoserMessageConext.UpdateMessage();
                            }

                            return response;
                        }
                    }

                    // The log entry records its start time now. Its result and end time are filled
                    // in after the installer has run.
                    var logRegister = new GetLogUpdateRegisterResult
                    {
                        horaInicial = DateTime.Now,
                        text = $"Instalación de {productVersionToString} de {productName} {productVersion}.",
                    };

                    TrackingUtil.TrackTrace(new TraceTelemetry()
                    {
                        Message = "Inicio del proceso automático de instalación " + productName + " " + productVersion + " " + productVersionToString + ".",
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });

                    // This start message is posted even when IsUpdate is false, unlike the in-use
                    // and final status messages.
                    DiagnoserMessageConext.UpdateMessage();
                    DiagnoserMessageConext.SetMessage(Resource.strServicePackInstall + " " + productName + " " + productVersion + " " + productVersionToString, DiagnoserImageTypeEnum.INFO, userId);

                    DiagnosticNoProductManager diagnosticNoProductManager = new DiagnosticNoProductManager();
                    // The service-pack baseline is downloaded before the installer runs. Its name
                    // is ServicePack_ followed by the pack's product name, and it uses the
                    // caller's productVersion with the Update diagnostic type.
                    diagnosticNoProductManager.DownloadBaseline("ServicePack_" + result2.Item2.Name, productVersion, DiagnosticType.Update.ToString());

                    IInstaller installerNoProduct = new Core.InstallerFactory.InstallerFactory().GetInstaller(result2.Item2.Name);

                    // InstallServicePack receives the caller's productVersion and the pack's
                    // SpVersion. Success is decided only by the ExceptionId it returns; no other
                    // field of the result is consulted.
                    GetDataMessageResult resultInstall = installerNoProduct.InstallServicePack(productVersion, result2.Item2.SpVersion);
                    response.success = resultInstall.ExceptionId == Guid.Empty;

                    response.messages.Add(new ResponseMessage
                    {
                        type = response.success ? MessageType.Info : MessageType.Error,
                        message = $"{(response.success ? Resource.strUpdateEnd : Resource.strBeginUpdateProductError)} {productName} {productVersion} {productVersionToString}"
                    });

                    if (IsUpdate)
                    {
                        DiagnoserMessageConext.UpdateMessage();
                        DiagnoserMessageConext.SetMessage((response.success ? Resource.strUpdateEnd : Resource.strBeginUpdateProductError) + " " + productName + " " + productVersionToString, response.success ? DiagnoserImageTypeEnum.OK : DiagnoserImageTypeEnum.ERROR, userId);
                        DiagnoserMessageConext.UpdateMessage();
                    }

                    if (!response.success)
                    {
                        TrackingUtil.TrackTrace(new TraceTelemetry()
                        {
                            Message = $"Ocurrió un error al instalar " + productName + " " + productVersion + " " + productVersionToString + ".",
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        // On failure, every response message, including the one just added, is
                        // copied into the log details before the failure text and end time are
                        // set.
                        foreach(var message in response.messages)
                        {
                            logRegister.details.Add(message.message);
                        }
                        logRegister.resultado = $"Falló la instalación de {productName} {productVersion} {productVersionToString}.";
                        logRegister.horaFinal = DateTime.Now;
                    }
                    else
                    {
                        TrackingUtil.TrackTrace(new TraceTelemetry()
                        {
                            Message = "Finalizado del proceso automático de instalación de " + productName + " " + productVersion + " " + productVersionToString + ".",
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        logRegister.resultado = $"{productName} {productVersion} {productVersionToString} instalado correctamente.";
                        logRegister.horaFinal = DateTime.Now;
                    }

                    // Only calls with a non-zero userId write this final log entry. UpdateProcess
                    // and InstallProcessLorlerelProduct both pass 0, so their calls leave no entry
                    // here.
                    if (userId != 0)
                    {
                        automaticUpdateManager.addRegisterToLog(logRegister);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions go up to the caller. UpdateProcess turns them into a message, and
                // UpdateProcessAsync records them as a service-pack failure.
                throw ex;
            }

            return response;
        }

        /// <summary>
        /// Traces a text and shows it as an error status for the given user between two
        /// UpdateMessage calls. UpdateServicePackProcessAsync uses it to report a failed server
        /// check.
        /// </summary>
        [NonAction]
        public void message(string msg,int userId)
        {
            TrackingUtil.TrackTrace(new TraceTelemetry()
            {
                Message = msg,
                Timestamp = DateTime.Now,
                SeverityLevel = SeverityLevel.Information
            });

            DiagnoserMessageConext.UpdateMessage();
            DiagnoserMessageConext.SetMessage(msg, DiagnoserImageTypeEnum.ERROR, userId);
            DiagnoserMessageConext.UpdateMessage();
        }

        /// <summary>
        /// Process to update individual product
        /// </summary>
        [NonAction]
        public Response<bool> UpdateProcessAsync(string product, string InstallServiceSupportProcess = "0", string SynkWithWOpen = "0", int userId = 0)
        {
            // Runs a full product update in fixed stages: fetch the update list, refuse if any
            // listed system is in use, make sure the installer is downloaded, diagnose, prepare
            // the installers, install each component, run the service pack and completion for each
            // wrapper, then a final diagnose and repair. A failing stage adds a message, sets
            // success to false and returns, so later stages run only after earlier ones pass.
            Response<bool> response = new Response<bool>();
            Resource.Culture = CultureInfo.CurrentUICulture;

            ActualizadorController actualizadorController = new ActualizadorController();
            // GetProductVersions with null returns the list of updatable products inside a
            // JsonResult. Any other result type means the list could not be built.
            var result = actualizadorController.GetProductVersions(null);

            if (!(result is JsonResult))
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Ocurrio un error al obtener los productos a actualizar."
                });

                TrackingUtil.TrackTrace(new TraceTelemetry()
                {
                    Message = $"Ocurrio un error al obtener los productos a actualizar.",
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                DiagnoserMessageConext.SetMessage(Resource.strErrorToBegin + " " + product, DiagnoserImageTypeEnum.ERROR, userId);
                DiagnoserMessageConext.UpdateMessage();

                return response;
            }

            // The JSON value must be an IOrderedEnumerable of UpdateResult. The cast throws for
            // any other type, and that exception is not caught inside this method.
            List<UpdateResult> updates = ((IOrderedEnumerable<UpdateResult>)(result as JsonResult).Value).ToList();
            // The selected update is found by exact product name and may be null. The null case is
            // rejected only after the in-use loop, so the status messages before that print empty
            // names.
            UpdateResult selectedUpdate = updates.FirstOrDefault(x => x.Producto == product);
            DiagnoserMessageConext.UpdateMessage();
            DiagnoserMessageConext.SetMessage(Resource.strBeginUpdate + " " + selectedUpdate?.Producto + " " + selectedUpdate?.VersionActualizable, DiagnoserImageTypeEnum.INFO, userId);
            UpdateResult productToUpdate = selectedUpdate;

            // Every product in the update list is checked, not just the selected one, so any
            // listed system that is in use stops the update of this product.
            foreach (var update in updates)
            {
                var result2 = actualizadorController.IsSystemInUse(update.Producto);

                if (!(result2 is JsonResult))
                {
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = "Ocurrio un error al validar si el producto se encuentra en uso."
                    });

                    TrackingUtil.TrackTrace(new TraceTelemetry()
                    {
                        Message = $"Ocurrio un error al validar si el producto se encuentra en uso.",
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });

                    DiagnoserMessageConext.UpdateMessage();
                    DiagnoserMessageConext.SetMessage(Resource.strErrorToBegin + " " + update.Producto + " " + update.VersionActualizable, DiagnoserImageTypeEnum.ERROR, userId);
                    DiagnoserMessageConext.UpdateMessage();

                    return response;
                }

                if (result2 is JsonResult)
                {
                    bool isSystemInUse = (bool)(result2 as JsonResult).Value;

                    if (isSystemInUse)
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "El sistema " + update.Producto + " se encuentra en uso, se detiene el proceso de instalación."
                        });

                        TrackingUtil.TrackTrace(new TraceTelemetry()
                        {
                            Message = $"El sistema " + update.Producto + " se encuentra en uso, se detiene el proceso de instalación.",
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });

                        DiagnoserMessageConext.UpdateMessage();
                        DiagnoserMessageConext.SetMessage(Resource.strUseSystem + " " + update.Producto + " " + update.VersionActualizable + " ", DiagnoserImageTypeEnum.ERROR, userId);
                        DiagnoserMessageConext.UpdateMessage();

                        return response;
                    }
                }
            }

            DiagnoserMessageConext.UpdateMessage();
            DiagnoserMessageConext.SetMessage(Resource.strGetInfoUpdate + " " + productToUpdate?.Producto + " " + productToUpdate?.VersionActualizable, DiagnoserImageTypeEnum.INFO, userId);

            if (productToUpdate == null)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Ocurrio un error al obtener la información de las actualizaciones"
                });

                TrackingUtil.TrackTrace(new TraceTelemetry()
                {
                    Message = $"Ocurrio un error al obtener la información de las actualizaciones",
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strGetInfoErrorUpdate + " " + productToUpdate?.Producto + " " + productToUpdate?.VersionActualizable, DiagnoserImageTypeEnum.ERROR, userId);
                DiagnoserMessageConext.UpdateMessage();

                return response;
            }

            // The selected update is wrapped in a list because DownloadUpdate and Update both take
            // an UpdateResultList.
            UpdateResultList updateResultList = new UpdateResultList();
            updateResultList.UpdateResult.Add(productToUpdate);

            BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
            // This flag is set when the lock wait below times out. It ends that wait and adds the
            // locked-file hint to a download error.
            bool instalarCervezas = false;

            try
            {
                // A product in Automatica mode (compared without regard to case) whose installer
                // is missing is switched to Controlada so the next block downloads it. The change
                // is made on the UpdateResult object that later stages also receive.
                bool downloadedInstaller = baseLineLocalManager.IsDownloadedInstaller(productToUpdate.Producto, productToUpdate.VersionActualizable);

                if (productToUpdate.DownloadMode.ToLowerInvariant() == "automatica" && !downloadedInstaller)
                {
                    productToUpdate.DownloadMode = "Controlada";

                    DiagnoserMessageConext.UpdateMessage();
                    DiagnoserMessageConext.SetMessage("La configuración es \"Automatica\" para el producto " + productToUpdate.Producto + " pero el instalador no existe, se descargara.", DiagnoserImageTypeEnum.INFO, userId);
                }

                if (productToUpdate.DownloadMode.ToLowerInvariant() == "controlada" && !downloadedInstaller)
                {
                    DiagnoserMessageConext.UpdateMessage();
                    DiagnoserMessageConext.SetMessage(Resource.strDownloadFiles + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.INFO, userId);

                    DateTime downloadStartTime = DateTime.Now;
                    // Before downloading, this loop polls every 10 seconds while IsFileLocked
                    // reports the file as locked. After 45 minutes the flag is set and the loop
                    // ends, and the download is attempted anyway. For example, a lock held for an
                    // hour ends the wait after about 45 minutes, or roughly 270 polls.
                    while (baseLineLocalManager.IsFileLocked(productToUpdate.Producto, productToUpdate.VersionActualizable) && !instalarCervezas)
                    {
                        if ((DateTime.Now - downloadStartTime).TotalMinutes >= 45.0)
                        {
                            instalarCervezas = true;
                        }
                        Thread.Sleep(10000);
                    }

                    // DownloadUpdate answers with a JSON string. Only the exact value Ok counts as
                    // success, and any other text is handed to the client as the error message.
                    var result3 = actualizadorController.DownloadUpdate(updateResultList);

                    if (!(result3 is JsonResult))
                    {
                        throw new Exception("Error al descargar el archivo");
                    }

                    string downloadUpdate = ((string)(result3 as JsonResult).Value).ToString();

                    if (downloadUpdate != "Ok")
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = downloadUpdate
                        });

                        TrackingUtil.TrackTrace(new TraceTelemetry()
                        {
                            Message = $"Ocurrio un error al descargar el archivo para actualizaciones",
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });

                        DiagnoserMessageConext.UpdateMessage();
                        DiagnoserMessageConext.SetMessage(Resource.strDownloadFilesError + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.ERROR, userId);
                        DiagnoserMessageConext.UpdateMessage();

                        return response;
                    }
                }
            }
            catch (Exception)
            {
                // Every exception in the download stage ends here, including the one thrown above
                // for a non-JSON result. The locked-file hint is appended only when the 45-minute
                // wait ran out.
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Error al descargar el archivo para actualizaciones." + (instalarCervezas ? " El archivo se encuentra bloqueado por otro proceso, espere a que se libere y vuelva a intentar." : string.Empty)
                });

                TrackingUtil.TrackTrace(new TraceTelemetry()
                {
                    Message = $"Ocurrio un error al descargar el archivo",
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strDownloadFilesError + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.ERROR, userId);
                DiagnoserMessageConext.UpdateMessage();

                return response;
            }

            try
            {
                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strValidateProduct + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.INFO, userId);

                // Diagnose must also return the exact string Ok. Other text is returned as the
                // failure message without a status update, while an exception gets the generic
                // validation error and an error status.
                var result4 = actualizadorController.Diagnose(productToUpdate);

                if (!(result4 is JsonResult))
                {
                    throw new Exception("Error validar si el producto es actualizable");
                }

                string DiagnostSystem = ((string)(result4 as JsonResult).Value).ToString();

                if (DiagnostSystem != "Ok")
                {
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = DiagnostSystem
                    });

                    return response;
                }
            }
            catch (Exception)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = $"No fue posible validar si el producto es actualizable"
                });

                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strValidateProductError + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.ERROR, userId);
                DiagnoserMessageConext.UpdateMessage();

                return response;
            }

            InstallerProductWrapperList productInstallers = null;

            try
            {
                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strPrepareSystem + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.INFO, userId);
                TrackingUtil.TrackTrace(new TraceTelemetry()
                {
                    Message = $"Preparado del sistema para la instalación del producto {product}.",
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                // Update prepares the installers and returns them as an
                // InstallerProductWrapperList. A null list, or one with no wrappers, is handled
                // like an exception.
                var result5 = actualizadorController.Update(updateResultList);

                if (!(result5 is JsonResult))
                {
                    throw new Exception("Error al obtener la información de actualización");
                }

                productInstallers = ((result5 as JsonResult).Value) as InstallerProductWrapperList;

                if (productInstallers == null || productInstallers.InstallerProductWrappers.Count == 0)
                {
                    throw new Exception("Error al obtener la información de actualización");
                }

                TrackingUtil.TrackTrace(new TraceTelemetry()
                {
                    Message = $"Finalizado del preparado del sistema para la instalación del producto {product}.",
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });
            }
            catch (Exception)
            {
                TrackingUtil.TrackTrace(new TraceTelemetry()
                {
                    Message = $"Error en preparado del sistema para la instalación del producto {product}.",
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });

                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Error al obtener la información de la actualización"
                });

                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strPrepareSystemError + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.ERROR, userId);
                DiagnoserMessageConext.UpdateMessage();

                return response;
            }

            // ConfigureServer stays false for the whole method and is passed to
            // CompleteInstallation for every wrapper.
            bool ConfigureServer = false;

            DiagnoserMessageConext.UpdateMessage();
            DiagnoserMessageConext.SetMessage(Resource.strBeginUpdateProduct + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.INFO, userId);

            var product2 = new InstallerProduct();

            // Wrappers are processed in order: their components, then the service pack, then
            // CompleteInstallation. A failure in a component or in completion returns at once,
            // while an exception from the service pack only records a failure and lets completion
            // run.
            foreach (var installerProductWrapper in productInstallers.InstallerProductWrappers)
            {
                // The component count comes from InstallerProductsLength rather than the list's
                // own count. It must not exceed the list size, because the indexing below sits
                // outside the try block.
                int installerProductswLength = 0;
                installerProductswLength = installerProductWrapper.InstallerProductsLength;
                List<InstallerProductExtend> installerProducts = installerProductWrapper.InstallerProducts;

                // The wrapper itself is the argument to InstallIndividualUpdate. userId, Index and
                // the two flags are written onto it before each call, and they tell the callee
                // which component to install and with which options.
                installerProductWrapper.userId = userId;

                for (int j = 0; j < installerProductswLength; j++)
                {
                    InstallerProduct iProduct = installerProducts[j];
                    string name = iProduct.ProductName;

                    installerProductWrapper.Index = j;
                    installerProductWrapper.InstallServiceSupportProcess = InstallServiceSupportProcess;
                    installerProductWrapper.SynkWithWOpen = SynkWithWOpen;

                    try
                    {
                        // The Visual C++ redistributable entry carries a placeholder architecture
                        // in its installer name, so the architecture is resolved here from the
                        // registry instead of installing the entry as listed.
                        if (iProduct.InstallerName.Contains("vc_redist.<@arquitecture>.exe"))
                        {
                            RegistryUtil registry = new RegistryUtil();
                            // Installed versions are looked up by exact DisplayName under the
                            // 32-bit Uninstall view. A null result means no matching entry was
                            // found.
                            string vcredist_x64 = registry.GetValueFromSubKey(Registry.LocalMachine, UninstallPathRedistribuible, "DisplayVersion", "DisplayName", "Microsoft Visual C++ 2015-2019 Redistributable (x64)");
                            string vcredist_x86 = registry.GetValueFromSubKey(Registry.LocalMachine, UninstallPathRedistribuible, "DisplayVersion", "DisplayName", "Microsoft Visual C++ 2015-2019 Redistributable (x86)");

                            // If either architecture is missing, x86 is installed when it is
                            // absent, and x64 only on 64-bit Windows when it is absent. Entry j's
                            // installer name is rewritten before each call, so the wrapper keeps
                            // the last name written.
                            if (vcredist_x64 == null || vcredist_x86 == null)
                            {
                                DiagnoserMessageConext.UpdateMessage();
                                DiagnoserMessageConext.SetMessage(Resource.strProductInstall + " " + iProduct.ProductName + " " + iProduct.Version, DiagnoserImageTypeEnum.INFO, userId);

                                if (vcredist_x86 == null)
                                {
                                    installerProductWrapper.userId = userId;
                                    (installerProductWrapper.InstallerProducts[j]).InstallerName = "vc_redist.x86.exe";
                                    ActionResult result333 = actualizadorController.InstallIndividualUpdate(installerProductWrapper);
                                }

                                if (Environment.Is64BitOperatingSystem)
                                {
                                    if (vcredist_x64 == null)
                                    {
                                        installerProductWrapper.userId = userId;
                                        (installerProductWrapper.InstallerProducts[j]).InstallerName = "vc_redist.x64.exe";
                                        ActionResult result333 = actualizadorController.InstallIndividualUpdate(installerProductWrapper);
                                    }
                                }
                            }
                        }
                        else
                        {

                            DiagnoserMessageConext.UpdateMessage();
                            DiagnoserMessageConext.SetMessage(Resource.strProductInstall + " " + iProduct.ProductName + " " + iProduct.Version, DiagnoserImageTypeEnum.INFO, userId);
                            TrackingUtil.TrackTrace(new TraceTelemetry()
                            {
                                Message = $"Inicio de la actualización del componente {name}.",
                                Timestamp = DateTime.Now,
                                SeverityLevel = SeverityLevel.Information
                            });

                            // The general component path needs a JSON result whose text is exactly
                            // Ok. Any other text returns at once as the error, and a non-JSON
                            // result is thrown into the catch below.
                            var result3 = actualizadorController.InstallIndividualUpdate(installerProductWrapper);

                            if (!(result3 is JsonResult))
                            {
                                throw new Exception("Error al actualizar el producto");
                            }

                            string resp = (result3 as JsonResult).Value.ToString();

                            if (resp != "Ok")
                            {
                                response.success = false;
                                response.messages.Add(new ResponseMessage
                                {
                                    type = MessageType.Error,
                                    message = resp
                                });
                                return response;
                            }

                            TrackingUtil.TrackTrace(new TraceTelemetry()
                            {
                                Message = $"Finalizado de la actualización del componente {name}.",
                                Timestamp = DateTime.Now,
                                SeverityLevel = SeverityLevel.Information
                            });
                            DiagnoserMessageConext.UpdateMessage();
                            DiagnoserMessageConext.SetMessage(Resource.strProductInstallFinal + " " + iProduct.ProductName + " " + iProduct.Version, DiagnoserImageTypeEnum.INFO, userId);

                            // After a Contabilidad or Bancos component, the other product of that
                            // pair is looked up with the same version. A non-empty answer from
                            // SystemIsInstalled leaves this wrapper's component loop, skipping its
                            // remaining components and going on to the service pack and
                            // completion.
                            if (name.IndexOf("Contabilidad") != -1 || name.IndexOf("Bancos") != -1)
                            {
                                string SystemAdd = "";
                                if (name.IndexOf("Contabilidad") != -1) SystemAdd = "Bancos";
                                else if (name.IndexOf("Bancos") != -1) SystemAdd = "Contabilidad";

                                BaseLineLocalController baseLineLocalController = new BaseLineLocalController();
                                var callResult = baseLineLocalController.SystemIsInstalled(SystemAdd, iProduct.Version);
                                if (!(result3 is JsonResult))
                                {
                                    continue;
                                }
                                string resp2 = ((string)callResult.Value).ToString();
                                if (resp2 != "")
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while installing a component ends the whole update. The
                        // message reports the zero-based index j, so the first component shows as
                        // No: 0.
                        TrackingUtil.TrackTrace(new TraceTelemetry()
                        {
                            Message = $"Error en la actualización del componente {name}.",
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });

                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = $"Falló la instalación debido a un error al instalar el componente No: {j} del producto: {name}"
                        });

                        DiagnoserMessageConext.UpdateMessage();
                        DiagnoserMessageConext.SetMessage(Resource.strBeginUpdateProductError + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.ERROR, userId);
                        DiagnoserMessageConext.UpdateMessage();

                        return response;
                    }
                }

                try
                {
                    // The service pack is attempted with the requested product name and the
                    // version just installed, for the same user and with status messages on. Only
                    // an exception from it marks the update as failed here.
                    var responseServicePack = this.UpdateServicePackProcessAsync(product, productToUpdate.VersionActualizable, userId, true);
                }
                catch (Exception)
                {
                    TrackingUtil.TrackTrace(new TraceTelemetry()
                    {
                        Message = $"Error en la instalación del service pack de " + product + ".",
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });

                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = $"Falló la instalación del service pack de " + product + " " + productToUpdate.VersionActualizable
                    });

                    // Resource.Culture is set again from the thread's UI culture before the next
                    // Resource lookups.
                    Resource.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    DiagnoserMessageConext.UpdateMessage();
                    DiagnoserMessageConext.SetMessage(Resource.strBeginUpdateProductError + " " + product + " " + productToUpdate.VersionActualizable + "al intentar instalar service pack", DiagnoserImageTypeEnum.ERROR, userId);
                    DiagnoserMessageConext.UpdateMessage();
                }

                try
                {
                    Resource.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    DiagnoserMessageConext.UpdateMessage();
                    DiagnoserMessageConext.SetMessage(Resource.strProductInstallFinal + " " + product + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.INFO, userId);
                    TrackingUtil.TrackTrace(new TraceTelemetry()
                    {
                        Message = $"Finalización de la actualización del componente {product2.ProductName}.",
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });

                    // CompleteInstallation runs once per wrapper, with the update flag set and an
                    // empty SQL instance and password. It must return the exact string Ok; any
                    // other result reports that the products were installed but the services were
                    // not finalized.
                    var resultInicializado = actualizadorController.CompleteInstallation(new CompleteInstallationParam
                    {
                        HasSingleComponentsInstaller = false,
                        IsSQLUpdate = false,
                        System = product,
                        ConfigureServer = ConfigureServer,
                        Version = productToUpdate.VersionActualizable,
                        SQLInstance = "",
                        SQLPassword = "",
                        IsUpdate = true
                    });

                    if (!(resultInicializado is JsonResult))
                    {
                        throw new Exception("Error al realizar movimiento de completado de instalación");
                    }

                    string inicializando = ((string)(resultInicializado as JsonResult).Value).ToString();

                    if (inicializando != "Ok")
                    {
                        throw new Exception("Error al realizar movimiento de completado de instalación");
                    }
                }
                catch (Exception)
                {
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = $"Los productos fueron instalados pero no fue posible el inicializado final de servicios."
                    });

                    return response;
                }
            }

            // The post-update diagnose and repair runs once, after all wrappers, and also requires
            // the exact string Ok.
            try
            {
                var resultPost = actualizadorController.DiagnoseAndRepairAfterUpdate(productToUpdate);

                if (!(resultPost is JsonResult))
                {
                    throw new Exception("Error al realizar movimiento de diagnosticado y reparación");
                }

                string diagnoseRepar = ((string)(resultPost as JsonResult).Value).ToString();

                if (diagnoseRepar != "Ok")
                {
                    throw new Exception("Error al realizar movimiento de diagnosticado y reparación");
                }
            }
            catch (Exception)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = $"Los productos fueron instalados pero no fue posible realizar los movimientos de diagnosticado y reparación post-actualización finales."
                });

                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strProductInstallFinalError, DiagnoserImageTypeEnum.ERROR, userId);
                DiagnoserMessageConext.UpdateMessage();

                return response;
            }

            // Reaching this point keeps whatever success value the earlier steps left. A
            // service-pack failure above sets it to false, yet the method still ends with this
            // completion message.
            response.messages.Add(new ResponseMessage
            {
                type = MessageType.Info,
                message = "La instalación ha finalizado correctamente."
            });

            DiagnoserMessageConext.UpdateMessage();
            DiagnoserMessageConext.SetMessage(Resource.strUpdateEnd + " " + productToUpdate.Producto + " " + productToUpdate.VersionActualizable, DiagnoserImageTypeEnum.OK, userId);
            DiagnoserMessageConext.UpdateMessage();

            return response;
        }

        [HttpPost]
        [Route("UpdateProcess/")]
        public IActionResult UpdateProcess([FromBody] InstallProcessParams parameters)
        {
            Response<bool> response = new Response<bool>();

            try
            {
                if (Regex.IsMatch(parameters.Version, @"[0-9]{1,2}\.[0-9]{1,2}\.[0-9]{1,2}\.[0-9]{1,2}"))
                {
                    string version = parameters.Version.Substring(0, parameters.Version.LastIndexOf("."));
                    response = this.UpdateServicePackProcessAsync(parameters.Product, version, 0, true);
                }
                else
                {
                    response = this.UpdateProcessAsync(parameters.Product, parameters.InstallServiceSupportProcess, parameters.SynkWithWOpen,0);
                }
            }
            catch (CallRestException)
            {
                // A CallRestException from either path becomes the connectivity message. Other
                // exceptions, including those passed up by UpdateServicePackProcessAsync, send
                // their Message to the client. Every outcome is answered with HTTP 200.
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "El servidor no responde, revisa si cuentas con conexión a internet de lo contrario espere unos minutos e intenta de nuevo."
                });
            }
            catch (Exception e)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = $"{e.Message}"
                });
            }

            return Ok(response);
        }

        /// <summary>
        /// Process a installation for NET framework
        /// </summary>
        private Response<string> InstallProcessOthersProductNetFramework(InstallProcessParams parameters)
        {
            // NET Framework is handled in three stages (check, download if needed, install), and
            // each stage reports its failure through the response and returns.
            Response<string> response = new Response<string>();
            BaseLineLocalController baseLineLocalController = new BaseLineLocalController();
            // A null result means the check itself failed. Otherwise its Value is a boolean, and
            // false triggers the download below.
            JsonResult isInstalled = baseLineLocalController.CheckNetFwInstallerForNoProduct(parameters.Version);

            if (isInstalled == null)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Ocurrio un error al validar el instalador de NET FRAMEWORK."
                });

                return response;
            }

            bool value = (bool)isInstalled.Value;

            if (!value)
            {
                // The download uses a fixed version string, the NoProducto diagnostic type and
                // parameters.Version as the framework version. A non-JSON result is expected to be
                // an ObjectResult whose Value is the error text.
                var downloadResult = baseLineLocalController.DownloadNetFwInstallerForNoProduct(
                    parameters.Product,
                    "12.1.1",
                    DiagnosticType.NoProducto.ToString(),
                    parameters.Version);

                if (!(downloadResult is JsonResult))
                {
                    string message = (string)(downloadResult as ObjectResult).Value;
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = message
                    });

                    return response;
                }

                string messageResult = (string)(downloadResult as JsonResult).Value;

                // A JSON result counts as success only when its text equals
                // msgDownloadNetFwSuccess in the current Resource culture. Any other text is
                // replaced by a generic download error that names the version.
                if (Resource.msgDownloadNetFwSuccess != messageResult)
                {
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = $"{Resource.msgErrorDownload} {parameters.Version}"
                    });

                    return response;
                }
            }

            // Installation runs whether the installer was already present or just downloaded. On
            // success the install text becomes data, and success keeps its starting value.
            var result = baseLineLocalController.InstallNetFrameworkForNoProduct(
                parameters.Product,
                "12.1.1",
                DiagnosticType.NoProducto.ToString(),
                parameters.Version);

            if (!(result is JsonResult))
            {
                response.success = false;
                // This cast is guarded, so a result that is neither a JsonResult nor an
                // ObjectResult produces a null message instead of an exception.
                string message = (result as ObjectResult)?.Value as string;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = message
                });

                return response;
            }

            string installResponse = (string)(result as JsonResult).Value;
            response.data = installResponse;

            return response;
        }

        /// <summary>
        /// Process a installation for SQL Server
        /// </summary>
        private Response<string> InstallProcessOthersProductSQL(InstallProcessParams parameters)
        {
            Response<string> response = new Response<string>();
            BaseLineLocalController baseLineLocalController = new BaseLineLocalController();

            // The check is read as an ObjectResult carrying a bool, unlike the JsonResult used by
            // the NET Framework check. False means the SQL Server installer must be downloaded
            // first.
            ActionResult checkInstallerResult = baseLineLocalController.CheckSQLInstallerForNoProduct(
                parameters.SQLLanguage,
                parameters.SQLVersion);

            // The check result must be an ObjectResult whose Value is a bool. Any other shape
            // throws here, and this method does not catch it.
            bool value = (bool)(checkInstallerResult as ObjectResult).Value;

            if (!value)
            {
                var downloadResult = baseLineLocalController.DownloadSQLInstallerForNoProduct(
                    parameters.Product,
                    parameters.Version,
                    parameters.InstallationType,
                    parameters.SQLLanguage,
                    parameters.SQLVersion);

                if (!(downloadResult is JsonResult))
                {
                    response.success = false;

                    if (downloadResult is ObjectResult)
                    {
                        string message = (string)(downloadResult as ObjectResult).Value;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = message
                        });
                    }

                    return response;
                }

                // The text of a successful download is added as an Info message and is returned
                // together with the outcome of the install.
                string messageResult = (string)(downloadResult as JsonResult).Value;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Info,
                    message = messageResult
                });
            }

            ActionResult installResult = baseLineLocalController.InstallSQLForNoProduct(
                new InstallSQLParam
                {
                    ProductName = parameters.Product,
                    ProductVersion = parameters.Version,
                    InstallType = parameters.ProductType,
                    Instance = parameters.Instance,
                    Password = parameters.Password,
                    SQLVersion = parameters.SQLVersion,
                    SQLLanguage = parameters.SQLLanguage
                });

            // A non-JSON install result fails the call. If it is an ObjectResult, its text is
            // added, labelled Info when StatusCode is 0 and Error otherwise, but success stays
            // false either way.
            if (!(installResult is JsonResult))
            {
                response.success = false;

                if (installResult is ObjectResult)
                {
                    ObjectResult result = installResult as ObjectResult;

                    response.messages.Add(new ResponseMessage
                    {
                        type = result.StatusCode == 0 ? MessageType.Info : MessageType.Error,
                        message = result.Value.ToString()
                    });
                }

                return response;
            }

            // A JSON install result returns without data, so callers rely on success and any
            // download message.
            return response;
        }

        /// <summary>
        /// Process a installation for SQL Server Managment Studio
        /// </summary>
        private Response<string> InstallProcessOthersProductSMSS(string language, string version)
        {
            Response<string> response = new Response<string>();
            BaseLineLocalController baseLineLocalController = new BaseLineLocalController();

            // The check must return a GetSSMSInstallerResult inside a JsonResult; anything else is
            // reported as an error.
            ActionResult checkInstaller = baseLineLocalController.CheckForSSMSInstallerLocally(language, version);

            if (!(checkInstaller is JsonResult))
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Ocurrio un error al validar el instalador de SSMS."
                });

                return response;
            }

            GetSSMSInstallerResult ssmsInstaller = (GetSSMSInstallerResult)(checkInstaller as JsonResult).Value;
            // When the installer file is absent it is downloaded first. The installer name passed
            // to InstallSSMS below still comes from this earlier check, so the check must report
            // the name even when the file is missing.
            if (!ssmsInstaller.InstallerExists)
            {
                var downloadSMSS = baseLineLocalController.downloadSSMSInstaller(language, version);

                if (!(downloadSMSS is JsonResult))
                {
                    string message = (string)(downloadSMSS as ObjectResult).Value;

                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = message
                    });

                    return response;
                }

                string messageResult = (string)(downloadSMSS as JsonResult).Value;
            }

            // InstallSSMS is given only the installer name; a non-JSON result fails with a message
            // naming that installer.
            IActionResult installSSMS = baseLineLocalController.InstallSSMS(new InstallSQLMSParam
            {
                InstallerName = ssmsInstaller.InstallerName
            });

            if (!(installSSMS is JsonResult))
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = $"Ocurrio un error al instalar {ssmsInstaller.InstallerName}."
                });

                return response;
            }

            // The outcome is an InstallSSMSResultType. Installed and restart-required keep success
            // and only set the text, the error value sets success to false, and any other value
            // leaves data null.
            InstallSSMSResultType installSSMSResponse = (InstallSSMSResultType)(installSSMS as JsonResult).Value;

            switch (installSSMSResponse)
            {
                case InstallSSMSResultType.SSMS_Installed:
                    response.data = Resource.Installed;
                    break;
                case InstallSSMSResultType.SSMS_RequireRestart:
                    response.data = Resource.msgSQLMSRestart;
                    break;
                case InstallSSMSResultType.SSMS_ThereWasAnError:
                    response.success = false;
                    response.data = Resource.msgSQLMSError;
                    break;
            }

            return response;
        }

        /// <summary>
        /// Installs one of the named products. It checks which installers are present, resolves SQL
        /// credentials when placeholder passwords are sent, validates remote SDK and ADD locations,
        /// downloads missing installers, builds the install configuration, runs InstallProduct and
        /// then the service pack. Failures come back in the response: remote-service errors as the
        /// connectivity message, and other exceptions as their Message.
        /// </summary>
        private async Task<Response<string>> InstallProcessLorlerelProduct(InstallProcessParams parameters, bool IsUpdate = true)
        {
            Response<string> response = new Response<string>();

            try
            {
                BaseLineLocalController baseLineLocalController = new BaseLineLocalController();
                // CheckInstaller returns a JsonResult holding a bool, or null when the check
                // itself fails.
                JsonResult CheckInstallerResult = baseLineLocalController.CheckInstaller(parameters.Product, parameters.Version);

                if(CheckInstallerResult == null)
                {
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = "Error al validar la existencia del Installer del producto"
                    });

                    return response;
                }

                // The Componentes and SDK results start as Json(false) so that the casts below
                // work for products that skip those checks. For those products the flags are then
                // forced to true.
                JsonResult CheckComponentsInstallerResult = Json(false);
                JsonResult CheckInstallerResultSDK = Json(false);
                string gettedComponentsVersion = string.Empty;
                string gettedSDKVersion = string.Empty;


                // For every product except ComercialStartPro and FacturaElectronica (compared
                // without regard to case), the latest Componentes and SDK versions are read from
                // the GetLastVersion address in configuration. Their installers are then checked
                // at those versions.
                if (!new string[] { nameof(AditionalProducts.ComercialStartPro).ToLowerInvariant(), nameof(AditionalProducts.FacturaElectronica).ToLowerInvariant() }.Contains(parameters.Product.ToLowerInvariant()))
                {
                    string urlLastVersion = ConfigUtil.Get("GetLastVersion") + "/" + nameof(SpecialProducts.Componentes);
                    // A REST failure here throws CallRestException, which is caught by the
                    // connectivity handler at the end of the method.
                    string resultLastVersion = ServiceHelper.CallRestService(urlLastVersion, RestMethod.GET);
                    gettedComponentsVersion = JsonConvert.DeserializeObject<string>(resultLastVersion);

                    CheckComponentsInstallerResult = baseLineLocalController.CheckInstaller(SpecialProducts.Componentes.ToString(), gettedComponentsVersion);

                    if (CheckComponentsInstallerResult == null)
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "Error al validar la existencia del Installer de Componentes i"
                        });

                        return response;
                    }

                    string urlLastVersionSDK = ConfigUtil.Get("GetLastVersion") + "/" + nameof(SpecialProducts.SDK);
                    string resultLastVersionSDK = ServiceHelper.CallRestService(urlLastVersionSDK, RestMethod.GET);
                    gettedSDKVersion = JsonConvert.DeserializeObject<string>(resultLastVersionSDK);

                    CheckInstallerResultSDK = baseLineLocalController.CheckInstaller(SpecialProducts.SDK.ToString(), gettedSDKVersion);

                    if (CheckInstallerResultSDK == null)
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "Error al validar la existencia del Installer de SDK"
                        });

                        return response;
                    }
                }



                bool checkInstaller = (bool)CheckInstallerResult.Value;
                bool checkComponentsInstaller = (bool)CheckComponentsInstallerResult.Value;
                bool checkSDKInstaller = (bool)CheckInstallerResultSDK.Value;

                //cuando se este vendiendo solo comercial start Pro no validar componentes
                if (new string[] { nameof(AditionalProducts.ComercialStartPro).ToLowerInvariant(), nameof(AditionalProducts.FacturaElectronica).ToLowerInvariant() }.Contains(parameters.Product.ToLowerInvariant()))
                {
                    checkComponentsInstaller = true;
                    checkSDKInstaller = true;
                }

                //Takes the SQL user and password from the installed systems
                if (parameters.Password == "*****Aa1")
                {
                    // User and password are cleared first. If no installed product yields both,
                    // the empty check below rejects the request instead of passing the placeholder
                    // text on.
                    parameters.User = null;
                    parameters.Password = null;
                    var diagnosticador = new DiagnosticadorController();
                    // GetSystemProductVersion must return an OkObjectResult holding the list of
                    // installed products; any other result stops the install.
                    var getSystemProductVersionResult = diagnosticador.GetSystemProductVersion();
                    if (!(getSystemProductVersionResult is OkObjectResult))
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "Error al obtener los sistemas actualmente instalados"
                        });

                        return response;
                    }

                    List<GetDataInstallProductVersionResult> diagnoserResult = (List<GetDataInstallProductVersionResult>)((OkObjectResult)getSystemProductVersionResult).Value;

                    foreach (GetDataInstallProductVersionResult installedProduct in diagnoserResult)
                    {
                        // Each installed product's SQL instance is read. Only installed products
                        // from the fixed list whose instance equals the requested Instance are
                        // used, and the first one that yields credentials ends the search.
                        var GetProductSQLInstanceResult = baseLineLocalController.GetProductSQLInstance(installedProduct.Product);
                        Britevex.Diagnostic.Schema.Params_Results.GetSQLInstanceResult product = (Britevex.Diagnostic.Schema.Params_Results.GetSQLInstanceResult)GetProductSQLInstanceResult.Value;

                        if ((product.IsInstalled) && (new string[] { "Contabilidad", "Bancos", "Comercial", "Nomina", "Nominas", "ComercialStartPro", "FacturaElectronica" }.Contains(installedProduct.Product)))
                        {
                            if (parameters.Instance == product.SQLInstance)
                            {
                                try
                                {
                                    // Nominas takes the user and decrypted password from its
                                    // Empresas folder. ComercialStartPro takes them from
                                    // DBDataStartPro, decrypting the password with the host name.
                                    // The others use GetSqlUser and GetSqlPassword with
                                    // Reporteador i\Servidor for Comercial or Servidor otherwise.
                                    // Every lookup runs inside the try, so an exception from any
                                    // of them moves on to the next installed product.
                                    IDiagnoser diagnoser = new Core.DiagnoserFactory.DiagnoserFactory().GetDiagnoser(installedProduct.Product);
                                    string PropertiesFolder = installedProduct.Product.ToLower() == SpecialProducts.Comercial.ToString().ToLowerInvariant() ? installedProduct.InstallType.ToLowerInvariant() == InstallationType.Terminal.ToString().ToLowerInvariant() ? installedProduct.InstallType : InstallationType.Servidor.ToString() : string.Empty;
                                    string optional = installedProduct.Product.ToLowerInvariant() == SpecialProducts.Comercial.ToString().ToLowerInvariant() ? @"Reporteador i\Servidor" : InstallationType.Servidor.ToString();
                                    string EmpresasPath = installedProduct.Product.ToLowerInvariant() == SpecialProducts.Nominas.ToString().ToLowerInvariant() ? diagnoser.GetEmpresasPath(diagnoser, diagnoser.GetRegistryPath()) : string.Empty;
                                    GetSqlInstanceInfo SQLInfo = installedProduct.Product.ToLowerInvariant() == SpecialProducts.Nominas.ToString().ToLowerInvariant() ? diagnoser.GetNominasSQLFullInfo(EmpresasPath) : new GetSqlInstanceInfo();
                                    GetBDDataParam data = diagnoser.DBDataStartPro();

                                    parameters.User = installedProduct.Product.ToLowerInvariant() == SpecialProducts.Nominas.ToString().ToLowerInvariant() ? SQLInfo.User : installedProduct.Product.ToLowerInvariant() == SpecialProducts.ComercialStartPro.ToString().ToLowerInvariant() ? data.User : diagnoser.GetSqlUser(diagnoser, optional);
                                    parameters.Password = installedProduct.Product.ToLowerInvariant() == SpecialProducts.Nominas.ToString().ToLowerInvariant() ? diagnoser.GetNominasSQLDecryptedPassword(EmpresasPath) : installedProduct.Product.ToLowerInvariant() == SpecialProducts.ComercialStartPro.ToString().ToLowerInvariant() ? EncryptDecrypt.CallDecryptAPIComercial(data.Password, System.Net.Dns.GetHostName()) : diagnoser.GetSqlPassword(diagnoser, optional); //Get old Password
                                    break;
                                }
                                catch (Exception e)
                                {

                                }

                            }
                        }
                    }

                    // Both values must be non-empty after the search; otherwise the install stops
                    // before any download or configuration work.
                    if (string.IsNullOrEmpty(parameters.User) || string.IsNullOrEmpty(parameters.Password))
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "No fue posible obtener información del los productos instalados actualmente"
                        });

                        return response;
                    }
                }

                // The ADD password placeholder is resolved from the ADD data file of ProductADD,
                // except on Terminal installs, which ignore the ADD fields throughout this method.
                if (parameters.PasswordADD == "*****Aa1" && parameters.InstallationType.ToLowerInvariant() != InstallationType.Terminal.ToString().ToLowerInvariant())
                {
                    IDiagnoser diagnoserADD = new Core.DiagnoserFactory.DiagnoserFactory().GetDiagnoser(parameters.ProductADD);
                    GetADDSQLData addData = diagnoserADD.CurrentDataADDSaciFile(diagnoserADD);
                    parameters.PasswordADD = addData.Password;
                }

                // The remote SDK is validated only when an SDK address is given, is not one of the
                // local aliases, and differs from the SQL server address.
                if (!string.IsNullOrEmpty(parameters.IpServerSDK) &&
                    !new string[] { "localhost", "(local)", "127.0.0.1" }.Contains(parameters.IpServerSDK) &&
                    parameters.IpServerSDK != parameters.IpServer)
                {
                    var diagnosticadorSDK = new DiagnosticadorController();
                    try
                    {
                        var ValidateSKDRemoteLocationActionResult = await diagnosticadorSDK.ValidateSKDRemoteLocation(parameters.IpServerSDK);

                        if (!(ValidateSKDRemoteLocationActionResult is OkObjectResult))
                        {
                            response.success = false;
                            response.messages.Add(new ResponseMessage
                            {
                                type = MessageType.Error,
                                message = "Ocurrio un error al validar el SDK"
                            });

                            return response;
                        }

                        Response<string> ValidateSKDRemoteLocation = (Response<string>)((OkObjectResult)ValidateSKDRemoteLocationActionResult).Value;
                        // A failed validation is accepted when its first message is exactly the
                        // server-unreachable text built here for port 5000. Any other failure
                        // stops the install with the returned messages. The comparison depends on
                        // the current Resource culture and requires a non-empty message list.
                        if (!ValidateSKDRemoteLocation.success &&
                            ValidateSKDRemoteLocation.messages[0].message != string.Format(Resource.msgServerValidationError, parameters.IpServerSDK, $"http://{parameters.IpServerSDK}:5000/Diagnosticador/GetSystemProductVersion"))
                        {
                            response.success = false;
                            response.messages.AddRange(ValidateSKDRemoteLocation.messages);

                            return response;
                        }
                    }
                    catch (Exception ex)
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "Ocurrio un error al validar el SDK"
                        });

                        return response;
                    }
                }

                if (!string.IsNullOrEmpty(parameters.IpServerADD) && parameters.InstallationType.ToLowerInvariant() != InstallationType.Terminal.ToString().ToLowerInvariant())
                {
                    BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();
                    // The ADD SQL connection is tested with the ADD credentials, including a
                    // resolved placeholder password, and must succeed on non-Terminal installs
                    // that name an ADD server.
                    bool checkSQLConnection = baseLineLocalManager.CheckSQLConnection(parameters.IpServerADD, parameters.InstanceADD, parameters.UserADD, parameters.PasswordADD, parameters.Product, parameters.Data == "true", parameters.InstallationType, false);
                    if (!checkSQLConnection)
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = "Ocurrio un error al validar los datos del ADD"
                        });

                        return response;
                    }
                }

                // The download runs when any of the three installers is missing.
                // DownloadProductInstaller is called with checkFilesExists false, so it downloads
                // without checking again, and its Response replaces the one built so far.
                if (!(checkInstaller &&
                    checkComponentsInstaller) ||
                    !checkSDKInstaller)
                {
                    response = DownloadProductInstaller(parameters, false);

                    if (!response.success) return response;
                }

                // TypeToInstall is the index of InstallationType in this list, compared
                // case-sensitively. Local gives 1, Servidor 2 and Terminal 3, while any other
                // text, such as local, gives -1.
                List<string> TypeToInstall = new List<string> { "ValorInvalido", "Local", "Servidor", "Terminal" };

                // The SDK and ADD fields start as copies of the main server, instance and
                // credentials. They are overwritten below when separate values were provided.
                GetInstallProductConfiguration parametersInstallation = new GetInstallProductConfiguration
                {
                    System = parameters.Product,
                    Version = parameters.Version,
                    DiagnosticType = DiagnosticType.NoProducto.ToString(),
                    ProgramsPath = parameters.ProgramsPath,
                    EmpresasPath = parameters.EmpresasPath,
                    SqlUser = parameters.User,
                    SqlInstance = parameters.Instance,
                    SqlPassword = parameters.Password,
                    IpServer = parameters.IpServer,
                    TypeToInstall = TypeToInstall.IndexOf(parameters.InstallationType).ToString(),
                    IpSDK = parameters.IpServer,
                    IPAdd = parameters.IpServer,
                    InstanceAdd = parameters.Instance,
                    SqlUserAdd = parameters.User,
                    SqlPasswordAdd = parameters.Password,
                    EngineDB = parameters.EngineDB,
                    InstallServiceSupportProcess = parameters.InstallServiceSupportProcess,
                    SynkWithWOpen = parameters.SynkWithWOpen,
                    AsService = 0,
                    UserName = parameters.UserName,
                    OrganizationName = parameters.OrganizationName
                };

                // ComercialStartPro uses its own codes: Terminal (3) becomes 0, and every other
                // value, including -1, becomes 1.
                if (parameters.Product == nameof(AditionalProducts.ComercialStartPro))
                {
                    switch (parametersInstallation.TypeToInstall)
                    {
                        case "3":
                            parametersInstallation.TypeToInstall = "0";
                            break;
                        default:
                            parametersInstallation.TypeToInstall = "1";
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(parameters.IpServerSDK))
                {
                    parametersInstallation.IpSDK = parameters.IpServerSDK;
                }

                if (!string.IsNullOrEmpty(parameters.IpServerADD) && parameters.InstallationType.ToLowerInvariant() != InstallationType.Terminal.ToString().ToLowerInvariant())
                {
                    parametersInstallation.IPAdd = parameters.IpServerADD;
                    parametersInstallation.InstanceAdd = parameters.InstanceADD;
                    parametersInstallation.SqlUserAdd = parameters.UserADD;
                    parametersInstallation.SqlPasswordAdd = parameters.PasswordADD;
                }

                if (parameters.Product == nameof(AditionalProducts.FacturaElectronica))
                {
                    // For FacturaElectronica, the program and Empresas paths are redirected from a
                    // Velrilor folder to Compacw when Compacw is not already in them. Both paths
                    // must be non-null here.
                    if (!parametersInstallation.ProgramsPath.Contains("Compacw"))
                    {
                        parametersInstallation.ProgramsPath = parametersInstallation.ProgramsPath.Replace("Velrilor", "Compacw");
                    }

                    if (!parametersInstallation.EmpresasPath.Contains("Compacw"))
                    {
                        parametersInstallation.EmpresasPath = parametersInstallation.EmpresasPath.Replace("Velrilor", "Compacw");
                    }

                    // On a Servidor install the parent of the Empresas folder is shared, and the
                    // path is rebuilt from that share. For example, C:\Prog\Empresas gives
                    // productPath C:\Prog and empresaFolder Empresas, and a share returned as
                    // \\HOST\Prog yields \\HOST\Prog\Empresas. The path must contain a backslash.
                    if (parametersInstallation.TypeToInstall == "2")
                    {
                        string productPath = parametersInstallation.EmpresasPath.Substring(0, parametersInstallation.EmpresasPath.LastIndexOf("\\"));
                        string empresaFolder = parametersInstallation.EmpresasPath.Replace(productPath + "\\", "");
                        var sharedFolderResult = Common.Computer.DataComputerUtil.SharedFolder(productPath);
                        if (sharedFolderResult.Item1)
                        {
                            parametersInstallation.EmpresasPath = Path.Combine(sharedFolderResult.Item2, empresaFolder);
                        }
                        else
                        {
                            response.success = false;
                            response.messages.Add(new ResponseMessage
                            {
                                type = MessageType.Error,
                                message = $"Error al compartir la carpeta {empresaFolder}."
                            });

                            return response;
                        }

                    }
                    else if (parametersInstallation.TypeToInstall == "3")
                    {
                        //update empresas folder only for terminal installations
                        if (GetSession("EmpresasPathFE") != null)
                        {
                            // A Terminal install takes the Empresas path that
                            // ValidateServerLorlerelProduct stored in session and removes it, so
                            // it is used only once. Without it the path stays as sent, and only a
                            // trace records the gap.
                            parametersInstallation.EmpresasPath = GetSession("EmpresasPathFE");
                            this.HttpContext.Session.Remove("EmpresasPathFE");
                        }
                        else
                        {
                            TrackingUtil.TrackTrace(new TraceTelemetry()
                            {
                                Message = "Error al obtener la ruta de la carpeta Empresas del Servidor",
                                Timestamp = DateTime.Now,
                                SeverityLevel = SeverityLevel.Error
                            });
                        }
                    }
                }

                DiagnoserMessageConext.UpdateMessage();
                DiagnoserMessageConext.SetMessage(Resource.strInstallProductInit + " " + parameters.Product + " " + parameters.Version, DiagnoserImageTypeEnum.INFO, 0);

                DiagnosticNoProductManager diagnosticNoProductManager = new DiagnosticNoProductManager();

                // GetProductToInstall turns the configuration into the list of installers to run;
                // null stops the install with an error.
                var productInstallers = diagnosticNoProductManager.GetProductToInstall(parametersInstallation);

                if (productInstallers == null)
                {
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = "Error al obtener los datos requeridos para la instalación"
                    });

                    return response;
                }

                // InstallProduct returns a JsonResult on success, while an ObjectResult carries
                // error text that is returned to the client.
                ActionResult installProductResult = baseLineLocalController.InstallProduct(productInstallers);

                if (installProductResult is ObjectResult)
                {
                    string errorResponse = (string)(installProductResult as ObjectResult).Value;
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = errorResponse
                    });

                    return response;
                }

                // After a successful install, the service pack is applied with status messages off
                // and userId 0. Its failures add messages but leave success unchanged, so the
                // product install still reports success.
                if (installProductResult is JsonResult)
                {
                    var updateProcess = UpdateServicePackProcessAsync(parameters.Product, parameters.Version, 0, false);
                    if (!updateProcess.success)
                    {
                        response.messages.AddRange(updateProcess.messages);
                    }
                }

                if (installProductResult is ConflictObjectResult)
                {
                    string errorResponse = (string)(installProductResult as ConflictObjectResult).Value;
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = errorResponse
                    });

                    return response;
                }

                if (!(installProductResult is JsonResult))
                {
                    response.success = false;
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = "Error al instalar el producto " + parameters.Product
                    });

                    return response;
                }

                // The install text from the JsonResult becomes the response data, and success
                // keeps its starting value.
                string installProduct = (string)(installProductResult as JsonResult).Value;
                response.data = installProduct;

            }
            catch (CallRestException)
            {
                // Remote-service errors from any step above, such as the version lookups or the
                // SDK validation, end here as the connectivity message.
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "El servidor no responde, revisa si cuentas con conexión a internet de lo contrario espere unos minutos e intenta de nuevo."
                });
            }
            catch (Exception err)
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = err.Message
                });
            }

            return response;
        }

        /// <summary>
        /// Starts the product installer download and blocks until the downloader process exits,
        /// watching internet connectivity while it waits. The response starts with success true and
        /// changes only when connectivity is lost for too long.
        /// </summary>
        private Response<string> DownloadProductInstaller(InstallProcessParams parameters, bool checkFilesExists = true)
        {
            Response<string> response = new Response<string> { success = true };
            BaseLineLocalManager baseLineLocalManager = new BaseLineLocalManager();

            // With checkFilesExists false the local check is skipped, and the download always
            // starts.
            bool isDownloadedInstaller = checkFilesExists ? baseLineLocalManager.IsDownloadedInstaller(parameters.Product, parameters.Version) : false;

            if (!isDownloadedInstaller)
            {
                baseLineLocalManager.DownloadProductInstaller(parameters.Product, parameters.Version, "", true);

                DateTime? connectionBrokeTime = null;
                // The first 10-second pause lets the downloader process appear before the loop
                // tests for it; without the pause the loop could exit immediately. After that the
                // loop polls every 2 seconds.
                Thread.Sleep(10000);

                while (ProcessUtil.ProcessExist("PelvefenDownloader"))
                {
                    // When connectivity is lost, up to 9 checks follow, 20 seconds apart, which is
                    // about 3 minutes. If none of them finds a connection, the download is
                    // cancelled and the method fails with LostInternetConnection.
                    if (!DataComputerUtil.InternetConectivity())
                    {
                        DateTime timeOfDisconnection = DateTime.Now;

                        for (int i = 0; i <= 9;)
                        {
                            Thread.Sleep(20000);//wait until internet is reconnected
                            i++;//increment the control
                            if (DataComputerUtil.InternetConectivity())
                            {
                                connectionBrokeTime = DateTime.Now;
                                break;
                            }
                            if (i == 9) //If it's the last the following code is executed
                            {
                                CancelDownloadInstaller(baseLineLocalManager, parameters);
                                response.success = false;
                                response.messages.Add(new ResponseMessage
                                {
                                    type = MessageType.Error,
                                    message = Resource.LostInternetConnection
                                });

                                return response;
                            }
                        }

                        // Each wait is 20 seconds, so any reconnection found here is at least 20
                        // seconds after the disconnection and the 15-second test passes. The
                        // download is then cancelled and restarted if the file is incomplete, and
                        // the time is cleared for the next outage.
                        if (connectionBrokeTime != null && (connectionBrokeTime - timeOfDisconnection).Value.TotalSeconds > 15)
                        {
                            CancelDownloadInstaller(baseLineLocalManager, parameters, true);
                            connectionBrokeTime = null; // Restart the connection lose count in this scope 
                        }
                    }
                    Thread.Sleep(2000);

                }
            }

            return response;
        }

        private Response<string> DownloadRepairFolder(string product)
        {
            BaseLineLocalController baseLineLocalController = new BaseLineLocalController();

            // Delegates to BaseLineLocalController with a null second argument and returns its
            // Response unchanged.
            return baseLineLocalController.DownloadRepairFolder(product, null);
        }

        private void CancelDownloadInstaller(BaseLineLocalManager baseLineLocalManager, InstallProcessParams parameters, bool downloadProductsAgain = false)
        {
            try
            {
                // The downloader process is killed by name. A new download starts only when one is
                // requested and the installer is not already complete. Any exception is swallowed,
                // so the caller continues either way.
                ProcessUtil.KillProcess("PelvefenDownloader");
                bool isMyFile = baseLineLocalManager.IsDownloadedInstaller(parameters.Product, parameters.Version);
                if (!isMyFile & downloadProductsAgain) baseLineLocalManager.DownloadProductInstaller(parameters.Product, parameters.Version, "", true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// This method downloads the NET framework, SQL Server or SQL Management Studio installers without the necessity of a specific product
        /// </summary>
        private Response<string> DownloadOtherProductsInstaller(InstallProcessParams parameters)
        {
            // The check, the download and the success test are all chosen by product name.
            // Anything other than NET FRAMEWORK or SQL SERVER is handled as SSMS.
            Response<string> response = new Response<string> { success = true };
            BaseLineLocalController baseLineLocalController = new BaseLineLocalController();
            // The check result is a JsonResult with a bool for NET Framework, is read as an
            // ObjectResult with a bool for SQL Server, and is a JsonResult with a
            // GetSSMSInstallerResult for SSMS. In ASP.NET Core, JsonResult does not derive from
            // ObjectResult, which is why two separate tests follow.
            object checkInstaller = parameters.Product == "NET FRAMEWORK" ? baseLineLocalController.CheckNetFwInstallerForNoProduct(parameters.Version) :
                                        parameters.Product == "SQL SERVER" ? baseLineLocalController.CheckSQLInstallerForNoProduct(parameters.SQLLanguage, parameters.SQLVersion) :
                                            baseLineLocalController.CheckForSSMSInstallerLocally(parameters.SQLLanguage, parameters.Version);

            // Only the SSMS path rejects a non-JSON check result outright. For the other two, an
            // unrecognised result leaves value false, and a download is attempted.
            if (parameters.Product == "SQL SERVER MANAGEMENT STUDIO" && !(checkInstaller is JsonResult))
            {
                response.success = false;
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.Error,
                    message = "Ocurrio un error al validar el instalador de SSMS."
                });

                return response;
            }

            bool value = false;

            if (checkInstaller is ObjectResult objectResult) value = (bool)objectResult.Value;

            if (checkInstaller is JsonResult jsonResult)
            {
                if (jsonResult.Value is bool) value = (bool)jsonResult.Value;
                else value = ((GetSSMSInstallerResult)jsonResult.Value).InstallerExists;
            }

            if (!value)
            {
                string message;
                object downloadInstaller = parameters.Product == "NET FRAMEWORK" ? baseLineLocalController.DownloadNetFwInstallerForNoProduct(
                                                                                                                parameters.Product,
                                                                                                                "12.1.1",
                                                                                                                DiagnosticType.NoProducto.ToString(),
                                                                                                                parameters.Version) :
                                                parameters.Product == "SQL SERVER" ? baseLineLocalController.DownloadSQLInstallerForNoProduct(
                                                                                                                    parameters.Product,
                                                                                                                    parameters.Version,
                                                                                                                    parameters.InstallationType,
                                                                                                                    parameters.SQLLanguage,
                                                                                                                    parameters.SQLVersion) :
                                                 baseLineLocalController.downloadSSMSInstaller(parameters.SQLLanguage, parameters.Version);

                // A non-JSON download fails the call. The ObjectResult text becomes the message
                // when there is one; otherwise no message is added.
                if (!(downloadInstaller is JsonResult))
                {
                    message = downloadInstaller is ObjectResult ? (string)(downloadInstaller as ObjectResult).Value : "";
                    response.success = false;
                    if (!string.IsNullOrEmpty(message)) response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = message
                    });
                    return response;
                }

                else if (parameters.Product != "SQL SERVER MANAGEMENT STUDIO")
                {
                    // For SQL Server the download text becomes an Info message. NET Framework
                    // succeeds only when the text matches msgDownloadNetFwSuccess, and for SSMS a
                    // JSON result means success with no message.
                    message = (string)(downloadInstaller as JsonResult).Value;

                    if (parameters.Product == "NET FRAMEWORK" && Resource.msgDownloadNetFwSuccess != message)
                    {
                        response.success = false;
                        response.messages.Add(new ResponseMessage
                        {
                            type = MessageType.Error,
                            message = Resource.msgErrorDownload + " " + parameters.Version
                        });
                    }
                    else response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Info,
                        message = message
                    });
                }
            }

            return response;
        }

        [HttpPost]
        [Route("ValidateServerLorlerelProduct/")]
        public async Task<IActionResult> ValidateServerLorlerelProduct([FromBody] ValidateServerLorlerelProductParams parameters)
        {
            // Checks a remote server before a terminal install: the product must be present, at
            // the same version and with the Servidor install type, and a FacturaElectronica
            // installation also needs access to the server's shared Empresas folder. Data is Info
            // on success, warring when the server cannot be reached or read, Error on a mismatch,
            // or a FormCredenciales marker when credentials are needed.
            Response<string> response = new Response<string>();
            response.data = MessageType.Info.ToString();

            string version = parameters.version;
            if (Regex.IsMatch(parameters.version, @"[0-9]{1,2}\.[0-9]{1,2}\.[0-9]{1,2}\.[0-9]{1,2}"))
            {
                version = parameters.version.Substring(0, parameters.version.LastIndexOf("."));
            }

            // The same port rule applies as in _validateServerSPProduct, but the scheme comes from
            // the incoming request, and this method needs a current request.
            int? port = this.Request.Host.Port;
            if (port == 64090 || !port.HasValue)
            {
                port = 5000;
            }

            var requestParams = new RequestParams()
            {
                method = RequestMethods.GET,
                contentType = "application/json",
                url = $"{this.Request.Scheme}://{parameters.ip}:{port}/Diagnosticador/GetSystemProductVersion",
            };

            Task<Response<string>> tSearchProducts = ServiceHelper.CallServiceAdvancedAsync(requestParams);

            Response<string> searchProducts = await tSearchProducts;

            // An unreachable server gives a warning that names the IP and the URL that was tried.
            if (!searchProducts.success)
            {
                response.success = false;
                response.data = MessageType.warring.ToString();
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.warring,
                    message = string.Format(Resource.msgServerValidationError, parameters.ip, requestParams.url)
                });

                return Ok(response);
            }

            try
            {
                // A null list or invalid JSON throws here and turns into the generic warning in
                // the catch below.
                var result1 = JsonConvert.DeserializeObject<List<GetDataInstallProductVersionResult>>(searchProducts.data);

                bool isProductFound = false;
                // Products are matched by exact name, and the first failing check on a matching
                // entry returns at once.
                foreach (var item in result1)
                {
                    if (item.Product == parameters.product)
                    {
                        isProductFound = true;

                        if (item.Version != version)
                        {
                            response.success = false;
                            response.data = MessageType.Error.ToString();
                            response.messages.Add(new ResponseMessage
                            {
                                type = MessageType.Error,
                                message = string.Format(Resource.msgServerValidationVersionError, item.Product, version, item.Version)
                            });

                            return Ok(response);
                        }

                        // The server must report the Servidor install type, compared without
                        // regard to case.
                        if (item.InstallType.ToLower() != InstallationType.Servidor.ToString().ToLower())
                        {
                            response.success = false;
                            response.data = MessageType.Error.ToString();
                            response.messages.Add(new ResponseMessage
                            {
                                type = MessageType.Error,
                                message = string.Format(Resource.msgServerInstallTypeValidationError, item.Product, item.InstallType, parameters.ip)
                            });

                            return Ok(response);
                        }

                        // For a FacturaElectronica installation, quotes are removed from the user
                        // name before the share check. The check returns both the UNC path and the
                        // Empresas path without the share.
                        if (item.Product.ToLowerInvariant() == "facturaelectronica" && parameters.action.ToLowerInvariant() == "instalacion")
                        {
                            if (!string.IsNullOrEmpty(parameters.username))
                            {
                                parameters.username = parameters.username.Replace("\"", "").Replace("'", "");
                            }

                            var sharedEmpresasFolderResult = new FileSystemController().HasAccessToSharedFolder(parameters.ip, item.EmpresasPath, parameters.username, parameters.password, out string uncPath, out string nonShareEmpresasPath);
                            if (!sharedEmpresasFolderResult.success)
                            {
                                string dataResponse = MessageType.Error.ToString();
                                // A data value of 1 from the share check means credentials are
                                // required, so the client receives FormCredenciales| followed by
                                // the UNC path to ask for them. Any other failure returns Error.
                                if (sharedEmpresasFolderResult.data == "1")
                                {
                                    dataResponse = $"FormCredenciales|{uncPath}";
                                }

                                response.success = false;
                                response.data = dataResponse;
                                response.messages.AddRange(sharedEmpresasFolderResult.messages);

                                return Ok(response);
                            }

                            // When a password was given and no Windows credential exists yet for
                            // the UNC path, one is saved in the Windows Credential Manager with
                            // the given user and password. An existing credential is left as it
                            // is, and a failure here is only traced.
                            if (!string.IsNullOrEmpty(parameters.password))
                            {
                                try
                                {
                                    var credential = CredentialManager.GetCredentials(uncPath, CredentialType.Windows);
                                    if (credential == null)
                                    {
                                        var networkCredential = new NetworkCredential(parameters.username, parameters.password);
                                        CredentialManager.SaveCredentials(uncPath, networkCredential, CredentialType.Windows);
                                        networkCredential = null;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    TrackingUtil.TrackTrace(new TraceTelemetry()
                                    {
                                        Message = $"Error al crear la credencial de windows: {ex.Message}",
                                        Timestamp = DateTime.Now,
                                        SeverityLevel = SeverityLevel.Error
                                    });
                                }
                            }

                            // The Empresas path without the share is kept in session for the later
                            // Terminal install in InstallProcessLorlerelProduct, which reads it
                            // and then removes it.
                            this.SetSession("EmpresasPathFE", nonShareEmpresasPath);
                            sharedEmpresasFolderResult = null;
                            uncPath = null;
                            nonShareEmpresasPath = null;
                        }

                    }
                }

                if (!isProductFound)
                {
                    response.success = false;
                    response.data = MessageType.Error.ToString();
                    response.messages.Add(new ResponseMessage
                    {
                        type = MessageType.Error,
                        message = string.Format(Resource.msgServerValidationProductError, parameters.product_title, string.Empty, parameters.ip)
                    });

                    return Ok(response);
                }

                // Another session entry is cleared once the server has passed validation.
                this.HttpContext.Session.Remove("GetDataInstallProductVersionResult");
            }
            catch
            {
                response.success = false;
                response.data = MessageType.warring.ToString();
                response.messages.Add(new ResponseMessage
                {
                    type = MessageType.warring,
                    message = string.Format(Resource.msgServerValidationUnidentifiedError, parameters.ip)
                });

                return Ok(response);
            }

            return Ok(response);
        }

        private string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// Uninstall key under WOW6432Node, the 32-bit registry view on 64-bit Windows. It is
        /// searched for the Visual C++ redistributable entries before a component install.
        /// </summary>
        private string UninstallPathRedistribuible = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
    }
}
