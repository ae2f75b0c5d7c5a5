/*
 * Validation helpers for the delivery service. Each check either returns quietly or logs through
 * LoggerMessage<H> and throws a StorageException. The exception carries a StorageExceptionMsg with
 * an error code, internal message, cause, client message, type and category. The caller's catch
 * block serializes those details into the response, so the fields set here are what a client sees
 * on a rejected request. defaultException is the non-throwing counterpart: it only builds and logs
 * details for unexpected errors. The type parameter H and the className argument serve only to
 * attribute log entries to the calling class.
 */
using System;


using DSLCommon.Utilities;
using DSLCommon.ErrorHandling;
using IWCDelivery.Repository;
using EmailManager;

namespace IWCDelivery.ErrorHandling
{
    /// <summary>
    /// Static-only. H is never constrained, so any calling class can pass itself as className for
    /// logging.
    /// </summary>
    public class ErrorHandlerService<H>
    {
        /// <summary>
        /// Two-stage check: format first via validGuid, then a directory lookup.
        /// CompanyRepository.existsCompany returns false when its query throws, so a database
        /// failure is also reported here as NOTREGISTEREDCOMPANY.
        /// </summary>
        public static void validGuidCompany(string guid, string method, H className)
        {
            string msg = string.Empty;
            validGuid(guid, method, className);

            CompanyRepository companyRepository = new CompanyRepository();
            if (!companyRepository.existsCompany(guid))
            {
                // For a call from BuildPDF the message becomes "BuildPDF - La empresa aún no está
                // registrada en el directorio de base de datos".
                msg = string.Format("{0} - {1}", method, "La empresa aún no está registrada en el directorio de base de datos");
                LoggerMessage<H>.loggerError(method, "La empresa aún no está registrada en el directorio de base de datos", className);

                StorageExceptionMsg details = new StorageExceptionMsg()
                {
                    code = ADDERRORCODE.NOTREGISTEREDCOMPANY,
                    message = msg,
                    cause = "La empresa aún no está registrada en el directorio de base de datos",
                    clientMessage = "La empresa aún no se encuentra registrada en el ADD",
                    type = StorageErrors.getDescription(AddErrorType.External),
                    category = StorageErrors.getDescription(AddErrorCategory.Data)
                };
                throw new StorageException(msg, details);
            }
        }

        /// <summary>
        /// Accepts anything Guid.TryParse accepts, so braced or hyphen-less forms pass as well.
        /// Null, empty or malformed input throws INVALIDPARAMETERGUID.
        /// </summary>
        public static void validGuid(string guid, string method, H className)
        {
            string msg = string.Empty;
            Guid temp;
            if (!(Guid.TryParse(guid, out temp)))
            {
                msg = string.Format("{0} - {1}", method, "El GUID no tiene el formato correcto");
                LoggerMessage<H>.loggerError(method, "El GUID no tiene el formato correcto", className);

                StorageExceptionMsg details = new StorageExceptionMsg()
                {
                    code = ADDERRORCODE.INVALIDPARAMETERGUID,
                    message = msg,
                    cause = "El GUID no tiene el formato correcto",
                    clientMessage = "El GUID es inválido",
                    type = StorageErrors.getDescription(AddErrorType.External),
                    category = StorageErrors.getDescription(AddErrorCategory.Data)
                };
                throw new StorageException(msg, details);
            }
        }

        /// <summary>
        /// Returns rather than throws, because it is used inside catch blocks to build a 500 body.
        /// The incoming msg parameter is overwritten with the "method - message" form before it is
        /// stored and logged.
        /// </summary>
        public static StorageExceptionMsg defaultException(string method, string msg, H className)
        {
            msg = string.Format("{0} - {1}", method, msg);
            StorageExceptionMsg details = new StorageExceptionMsg();
            details.code = ADDERRORCODE.INTERNALSERVERERROR;
            details.message = msg;
            details.cause = "Ocurrio un error durante el proceso";
            details.clientMessage = "Error al realizar el proceso";
            details.type = StorageErrors.getDescription(AddErrorType.Internar);
            details.category = StorageErrors.getDescription(AddErrorCategory.Technical);
            LoggerMessage<H>.loggerError(method, msg, className);
            return details;
        }

        /// <summary>
        /// The return value is always true when the method returns, because a failed parse ends in
        /// invalidParameter, which always throws. Callers rely on the out value or the exception,
        /// not on the bool.
        /// </summary>
        public static bool invalidEnum<T>(string input, string method, H className, out T enumType)
                            where T : struct
        {
            // Case-insensitive parse. A null or empty input fails here and leads to a BADREQUEST
            // error.
            if (!Enum.TryParse<T>(input, true, out enumType))
            {
                invalidParameter(method, className);
            }
            return true;
        }

        /// <summary>
        /// Always throws. isTag switches every text field and the code between the INVALIDTAG and
        /// BADREQUEST variants; the category is Request in both.
        /// </summary>
        public static void invalidParameter(string method, H className, bool isTag = false)
        {

            // Example: invalidParameter("BuildPDF", x) yields "BuildPDF - El contenido o algún
            // caracter de la petición es inválido".
            string msg = string.Format("{0} - {1}", method, isTag ? "Las etiquetas no se encuentran en el diccionario de datos" : "El contenido o algún caracter de la petición es inválido");
            LoggerMessage<H>.loggerError(method, msg, className);

            StorageExceptionMsg details = new StorageExceptionMsg()
            {
                code = isTag ? ADDERRORCODE.INVALIDTAG : ADDERRORCODE.BADREQUEST,
                message = msg,
                cause = isTag ? "Las etiquetas no se encuentran en el diccionario de datos" : "El contenido o algún caracter de la petición es inválido",
                clientMessage = isTag  ? "Las etiquetas enviadas son invalidas" : "El contenido de la petición es inválido",
                type = StorageErrors.getDescription(AddErrorType.External),
                category = StorageErrors.getDescription(AddErrorCategory.Request)
            };
            throw new StorageException(msg, details);
            
        }

        /// <summary>
        /// Unlike the other validators, message and exception text carry no method prefix here. The
        /// same fixed sentence fills message, cause and clientMessage.
        /// </summary>
        public static void  invalidEmailDomain(bool existsDomain, string method, H className)
        {
            if (!existsDomain)
            {
                LoggerMessage<H>.loggerError(method, "Es requerido un dominio existente en la configuración del ADD", className);
                StorageExceptionMsg details = new StorageExceptionMsg()
                {
                    code = ADDERRORCODE.MISSMAILDOMAIN,
                    message = "Es requerido un dominio existente en la configuración del ADD",
                    cause = "Es requerido un dominio existente en la configuración del ADD",
                    clientMessage = "Es requerido un dominio existente en la configuración del ADD",
                    type = StorageErrors.getDescription(AddErrorType.Internar),
                    category = StorageErrors.getDescription(AddErrorCategory.JobProhibited)
                };
                throw new StorageException("Es requerido un dominio existente en la configuración del ADD", details);
            }
        }
        /// <summary>
        /// Pure test with no logging or exceptions. ("", null) gives true, while ("user", "") and
        /// ("", "pw") give false.
        /// </summary>
        public static bool defaultEmailCredentials(string user, string pass)
        {
            if (string.IsNullOrEmpty(user) && string.IsNullOrEmpty(pass))
            {
                return true;
            }
            return false;
        }
        public static void invalidEmailPassword(string password, string method, H className)
        {
            // Only null, empty or one-character passwords are rejected. "ab" passes, and no
            // further strength rule applies.
            if (string.IsNullOrEmpty(password) || password.Length < 2 )
            {
                string msg = string.Format("{0} - {1}", method, "Se requiere un usuario y contraseña válidos para el envío de correos");
                LoggerMessage<H>.loggerError(method, msg, className);

                StorageExceptionMsg details = new StorageExceptionMsg()
                {
                    code = ADDERRORCODE.INVALIDMAILCREDENTIALS,
                    message = msg,
                    cause = "Se requiere un usuario y contraseña válidos para el envío de correos",
                    clientMessage = "Se requiere un usuario y contraseña válidos para el envío de correos",
                    type = StorageErrors.getDescription(AddErrorType.Internar),
                    category = StorageErrors.getDescription(AddErrorCategory.JobProhibited)
                };
                throw new StorageException(msg, details);
            }
        }
        /// <summary>
        /// Delegates the format decision to the provider's isValidEmailAdress. SendEmail uses the
        /// same check for both the sender address and the login user name, which is why the text
        /// mentions both.
        /// </summary>
        public static void invalidAddressStructure(IEmailProvider emailProvider, string emailAdress, string method, H className)
        {
            if (!emailProvider.isValidEmailAdress(emailAdress))
            {
                string msg = string.Format("{0} - {1}", method, "Se requiere solamente una dirección de correo válida para el origen y el nombre de usuario");
                LoggerMessage<H>.loggerError(method, msg, className);

                StorageExceptionMsg details = new StorageExceptionMsg()
                {
                    code = ADDERRORCODE.INVALIDEMAILADRESSFORMAT,
                    message = msg,
                    cause = "Se requiere solamente una dirección de correo válida para el origen y el nombre de usuario",
                    clientMessage = "Se requiere solamente una dirección de correo válida para el origen y el nombre de usuario",
                    type = StorageErrors.getDescription(AddErrorType.Internar),
                    category = StorageErrors.getDescription(AddErrorCategory.JobProhibited)
                };
                throw new StorageException(msg, details);
            }
        }

        /// <summary>
        /// Used only on the default-credential path. It asks the provider whether its configured
        /// credentials are usable and shares the INVALIDMAILCREDENTIALS code with
        /// invalidEmailPassword.
        /// </summary>
        public static void invalidDefaultCredentials(IEmailProvider emailProvider, string method, H className)
        {
            if (!emailProvider.validDefaultCredentials())
            {
                string msg = string.Format("{0} - {1}", method, "Se requiere un usuario y contraseña válidos para el envío de correos");
                LoggerMessage<H>.loggerError(method, msg, className);

                StorageExceptionMsg details = new StorageExceptionMsg()
                {
                    code = ADDERRORCODE.INVALIDMAILCREDENTIALS,
                    message = msg,
                    cause = "Se requiere un usuario y contraseña válidos para el envío de correos",
                    clientMessage = "Se requiere un usuario y contraseña válidos para el envío de correos",
                    type = StorageErrors.getDescription(AddErrorType.Internar),
                    category = StorageErrors.getDescription(AddErrorCategory.JobProhibited)
                };
                throw new StorageException(msg, details);
            }
        }


    }
}
