/*
 * Turns REST calls into two outcomes: a PDF rendered for a stored company document, or an email
 * sent through a domain's mail provider. Both methods first run ErrorHandlerService checks, which
 * throw StorageException on bad input, and then hand the work to PDFRepository or an
 * IEmailProvider. Each method writes its status code, content type and length straight onto the
 * current WCF WebOperationContext response, then returns the body as a Stream. A StorageException
 * becomes a 400 with its details serialized as JSON. Any other exception becomes a 500 with a
 * generic JSON error body built by defaultException.
 */
using IDeliveryRestService;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

using System.Resources;
using System.IO;
using System.Net;
using System.ServiceModel.Web;
using System.Text;
using System.Data;
using Newtonsoft.Json;

using IWCSQLStorage.Repository;
using IWCSQLStorage.IRepository;
using IWCSQLStorage.SQLQM;
using IWCDelivery.Repository;

using DSLCommon.ErrorHandling;
using DSLCommon.Parameters;
using DSLCommon.Utilities;
using IWCDelivery.Entities;
using IWCDelivery.ProviderTemplate;
using IWCDelivery.ErrorHandling;
using EmailManager;

namespace IWCDelivery
{
    public class Delivery : IWebApiConfig
    {
        /// <summary>
        /// Set up once per Delivery instance. BuildPDF points it at one company's connection string
        /// on every call, so the chosen company can change from call to call.
        /// </summary>
        private ConnectionRepository _connRepo;
        private string _contentTypeJson = "application/json";

        /// <summary>
        /// initConnStrSpecial runs at construction, before any request. The company lookup that
        /// validGuidCompany runs against the directory database is therefore ready for the first
        /// BuildPDF call.
        /// </summary>
        public Delivery()
        {
            _connRepo = new ConnectionRepository();
            _connRepo.initConnStrSpecial();
        }

        /// <summary>
        /// Validates the request, renders the PDF into the temporary folder and returns its bytes
        /// as an attachment. It answers 204 with a null body when nothing could be produced.
        /// </summary>
        public Stream BuildPDF(string guidCompany, InputDeliveryPdf data)
        {
            string msgJson = string.Empty;
            try
            {
                // This checks the GUID format first and then whether the company exists. A
                // malformed GUID never reaches the database, and an unregistered company is
                // rejected before any other check.
                ErrorHandlerService<Delivery>.validGuidCompany(guidCompany, MethodBase.GetCurrentMethod().Name, this);
                TipoDocumentoFDD tipoDocFDD;
                // Throws through invalidParameter when tipoDocumentFDD doesn't name a
                // TipoDocumentoFDD member; case is ignored, so "comprobante" and "Comprobante"
                // both pass.
                ErrorHandlerService<Delivery>.invalidEnum<TipoDocumentoFDD>(data.tipoDocumentFDD, MethodBase.GetCurrentMethod().Name, this, out tipoDocFDD);

                IncomingWebRequestContext requestContext = WebOperationContext.Current.IncomingRequest;
                // A missing ApplicationType header becomes an empty string, which fails the
                // DeliveryType parse below and produces a 400 rather than a null-reference
                // failure.
                var appLogonType = requestContext.Headers["ApplicationType"] != null ? requestContext.Headers["ApplicationType"].ToString() : string.Empty;

                DeliveryType appType;
                ErrorHandlerService<Delivery>.invalidEnum<DeliveryType>(appLogonType, MethodBase.GetCurrentMethod().Name, this, out appType);

                // Runs with the validated GUID before the repository that receives the same GUID
                // is constructed.
                _connRepo.initConnStrCompany(guidCompany);
                PDFRepository pdfRepository = new PDFRepository(guidCompany, data.guidDocument);
                string filename = string.Empty;
                var pdfStream = pdfRepository.createPdf(data, appLogonType, out filename);

                // createPdf returns null when the temporary folder setting or the output name is
                // missing, when the path escapes the folder, or when rendering fails. All of these
                // end up here as 204 No Content.
                if ((pdfStream == null) || (pdfStream.Length == 0))
                {
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NoContent;
                    WebOperationContext.Current.OutgoingResponse.StatusDescription = "No se encontro un documento";
                    return null;
                }
                Stream filestorageStream = new MemoryStream(pdfStream);
                // The filename comes from createPdf. For an outputFileName of "factura1" the
                // header reads "attachment; filename=factura1.pdf".
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", "attachment; filename=" + filename);
                WebOperationContext.Current.OutgoingResponse.ContentType = "application/pdf";
                WebOperationContext.Current.OutgoingResponse.ContentLength = filestorageStream.Length;
                return filestorageStream;
            }
            catch (StorageException exception)
            {
                // Validation failures land here. The client receives the StorageExceptionMsg
                // details unchanged, including code and clientMessage, with status 400.
                LoggerMessage<Delivery>.loggerCritical(MethodBase.GetCurrentMethod().Name, exception.Message, this);
                msgJson = JsonConvert.SerializeObject(exception.details);
                byte[] msgBytes = Encoding.UTF8.GetBytes(msgJson);

                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                WebOperationContext.Current.OutgoingResponse.ContentType = _contentTypeJson;
                WebOperationContext.Current.OutgoingResponse.ContentLength = msgBytes.Length;
                return new MemoryStream(msgBytes);
            }
            catch (Exception exception)
            {
                LoggerMessage<Delivery>.loggerCritical(MethodBase.GetCurrentMethod().Name, exception.Message, this);
                // defaultException wraps the raw exception message with the method name and code
                // INTERNALSERVERERROR, and logs it a second time.
                msgJson = JsonConvert.SerializeObject(ErrorHandlerService<Delivery>.defaultException(MethodBase.GetCurrentMethod().Name, exception.Message, this));
                byte[] msgBytes = Encoding.UTF8.GetBytes(msgJson);

                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.ContentType = _contentTypeJson;
                WebOperationContext.Current.OutgoingResponse.ContentLength = msgBytes.Length;
                return new MemoryStream(msgBytes);
            }

        }

        /// <summary>
        /// Checks the mail domain and either the supplied credentials or the provider's defaults,
        /// sends the mail, and returns a JSON result. Errors return early from the catch blocks, so
        /// the success body after the try block is only reached when sendEmail does not throw.
        /// </summary>
        public Stream SendEmail(string domain, InputMailDocument emailData)
        {
            bool validCredentials = false;
            try
            {
                IEmailProvider emailProvider = new EmailProviderMailkit(domain);
                // existsDomain is evaluated on the provider built for this domain. An unknown
                // domain throws MISSMAILDOMAIN before any credential is inspected.
                ErrorHandlerService<Delivery>.invalidEmailDomain(emailProvider.existsDomain(), MethodBase.GetCurrentMethod().Name, this);
                // True only when both userName and password are null or empty. If just one of them
                // is given, the custom-credential checks below apply; an empty password with a
                // user, for example, fails invalidEmailPassword.
                validCredentials = ErrorHandlerService<Delivery>.defaultEmailCredentials(emailData.emailConfiguration.userName, emailData.emailConfiguration.password);
                if (!validCredentials)
                {
                    // With caller credentials, the sender address and the user name must both pass
                    // the provider's address check, and the password needs at least two
                    // characters.
                    ErrorHandlerService<Delivery>.invalidAddressStructure(emailProvider, emailData.from, MethodBase.GetCurrentMethod().Name, this);
                    ErrorHandlerService<Delivery>.invalidAddressStructure(emailProvider, emailData.emailConfiguration.userName, MethodBase.GetCurrentMethod().Name, this);
                    ErrorHandlerService<Delivery>.invalidEmailPassword(emailData.emailConfiguration.password, MethodBase.GetCurrentMethod().Name, this);
                }
                else
                {
                    // With no caller credentials, the provider's own default credentials must be
                    // valid, or INVALIDMAILCREDENTIALS is thrown.
                    ErrorHandlerService<Delivery>.invalidDefaultCredentials(emailProvider, MethodBase.GetCurrentMethod().Name, this);
                }                

                // The flag tells the provider which credential set to use: true means the defaults
                // checked above.
                emailProvider.sendEmail(validCredentials, emailData);

            }
            catch(StorageException exception)
            {
                LoggerMessage<Delivery>.loggerCritical(MethodBase.GetCurrentMethod().Name, exception.Message, this);
                var resultMessag = JsonConvert.SerializeObject(exception.details);
                byte[] resultBytes = Encoding.UTF8.GetBytes(resultMessag);

                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
                WebOperationContext.Current.OutgoingResponse.ContentType = _contentTypeJson;
                WebOperationContext.Current.OutgoingResponse.ContentLength = resultBytes.Length;
                return new MemoryStream(resultBytes);
            }
            catch (Exception exception)
            {
                LoggerMessage<Delivery>.loggerCritical(MethodBase.GetCurrentMethod().Name, exception.Message, this);
                var resultMessag = JsonConvert.SerializeObject(ErrorHandlerService<Delivery>.defaultException(MethodBase.GetCurrentMethod().Name, exception.Message, this));
                byte[] resultBytes = Encoding.UTF8.GetBytes(resultMessag);

                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.ContentType = _contentTypeJson;
                WebOperationContext.Current.OutgoingResponse.ContentLength = resultBytes.Length;
                return new MemoryStream(resultBytes);
            }

            // The status code is left at its default here. The body is
            // {"result":true,"msg":"Correo enviado"}.
            bool result = true;
            string msg = "Correo enviado";
            var resultMessage = JsonConvert.SerializeObject(new { result, msg});
            byte[] resultMessageBytes = Encoding.UTF8.GetBytes(resultMessage);
            WebOperationContext.Current.OutgoingResponse.ContentType = _contentTypeJson;
            WebOperationContext.Current.OutgoingResponse.ContentLength = resultMessageBytes.Length;
            return new MemoryStream(resultMessageBytes); 
        }
    }
}
