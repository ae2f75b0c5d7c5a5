/*
 * Encrypts and decrypts password strings locally with TripleDES, keyed by an MD5 hash of a key
 * string, and wraps remote password services called over REST. The encrypt wrappers apply
 * EncryptL1 first and post the base64 ciphertext together with the key. The decrypt wrappers post
 * the given password and run DecryptL1 on the service's reply with the same key. The plain,
 * Comercial and Nominas variants differ in the config setting that names the endpoint, and the
 * Nominas decrypt also URL-encodes the password. The service wrappers log exceptions and return
 * instead of throwing, while EncryptL1 and DecryptL1 log and rethrow.
 */
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Tracking;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Britevex.Diagnostic.Common.Install
{
    public class EncryptDecrypt
    {
        /// <summary>
        /// Returns the base64 form of the TripleDES ciphertext of the password's UTF-8 bytes. The
        /// 16-byte MD5 of the key is used as a two-key TripleDES key. The default PKCS7 padding
        /// rounds the input up to whole 8-byte blocks: a 5-byte password gives 8 bytes, which is 12
        /// base64 characters, and an 8-byte password gives 16 bytes, which is 24 characters.
        /// </summary>
        public static string EncryptL1(string password, string key)
        {
            string base64EncryptedString = null;

            try
            {
                // Get the bytes
                byte[] passwordBytes = UTF8Encoding.UTF8.GetBytes(password);
                // Hash the key with MD5 to get the encryption key
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] hashedKey = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                md5.Dispose();
                // Set the encryption parameters
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = hashedKey;
                // ECB uses no IV, so the ciphertext and the key are all DecryptL1 needs to reverse
                // it; the same password and key always produce the same output.
                tdes.Mode = CipherMode.ECB;
                byte[] encryptedPassword = tdes.CreateEncryptor().TransformFinalBlock(passwordBytes, 0, passwordBytes.Length);
                // Clear the TripleDes object
                tdes.Dispose();
                // Convert the encrypted password to base64 encoding and return it
                base64EncryptedString = Convert.ToBase64String(encryptedPassword, 0, encryptedPassword.Length);
            }
            catch (Exception e)
            {
                // Track
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al encriptar la constraseña en L1",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });

                // The bare throw keeps the original stack trace after the failure has been
                // tracked.
                throw;
            }

            return base64EncryptedString;
        }

        /// <summary>
        /// Reverses EncryptL1: base64-decodes the password, decrypts it with the same MD5-derived
        /// key and ECB mode, and reads the bytes as UTF-8. Input that is not base64, a wrong key,
        /// or a byte length that is not a multiple of 8 throws, is tracked and is rethrown.
        /// </summary>
        public static string DecryptL1(string password, string key)
        {
            string utf8DecryptedString = null;

            try
            {   // Hash the key with MD5 to get the decryption key
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] hashedKey = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
                md5.Dispose();
                // Set the decryption parameters
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                tdes.Key = hashedKey;
                tdes.Mode = CipherMode.ECB;
                var decryptor = tdes.CreateDecryptor();
                // Get the base64 password bytes
                byte[] base64PasswordBytes = Convert.FromBase64String(password);
                // Clear the TripleDes object
                tdes.Dispose();
                // Decrypt data and convert it to utf8
                utf8DecryptedString = UTF8Encoding.UTF8.GetString(
                    decryptor.TransformFinalBlock(base64PasswordBytes, 0, base64PasswordBytes.Length));
            }
            catch (Exception e)
            {
                // Track
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al desencriptar la constraseña en L1",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });

                throw;
            }

            return utf8DecryptedString;
        }

        /// <summary>
        /// Encrypts locally, posts the ciphertext and the key as JSON to the URL from the
        /// EncryptPassword setting, and returns the service's reply. Any exception, such as a
        /// malformed URL making new Uri throw or EncryptL1 failing, is tracked and swallowed, and
        /// the caller gets null.
        /// </summary>
        public static string CallEncryptAPI(string password, string key)
        {
            string result = null;
            string apiURL = string.Empty;

            try
            {
                apiURL = ConfigUtil.Get("EncryptPassword");
                // The parameter is overwritten with its EncryptL1 ciphertext, so the request built
                // below carries the ciphertext rather than the plaintext.
                password = EncryptL1(password, key);
                GetPasswordParam passwordParam = new GetPasswordParam()
                {
                    Password = password,
                    Key = key
                };

                CallServiceParams myParams = new CallServiceParams();
                myParams.AuthorizationHeader = string.Empty;
                myParams.Format = Format.JSON;
                myParams.Parameters = new object[] { passwordParam };
                myParams.RequestUri = new Uri(apiURL);
                myParams.RestMethod = RestMethod.POST;
                // Each request gets a new GUID as its transaction key.
                myParams.TransactionKey = Guid.NewGuid();

                result = ServiceHelper.CallRestService(myParams);
            }
            catch (Exception e)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al solicitar encriptación de la constraseña",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });
            }

            return result;
        }

        /// <summary>
        /// Same flow as CallEncryptAPI, with the endpoint taken from the EncryptPasswordComercial
        /// setting.
        /// </summary>
        public static string CallEncryptAPIComercial(string password, string key)
        {
            string result = null;
            string apiURL = string.Empty;

            try
            {
                apiURL = ConfigUtil.Get("EncryptPasswordComercial");
                password = EncryptL1(password, key);
                GetPasswordParam passwordParam = new GetPasswordParam()
                {
                    Password = password,
                    Key = key
                };

                CallServiceParams myParams = new CallServiceParams();
                myParams.AuthorizationHeader = string.Empty;
                myParams.Format = Format.JSON;
                myParams.Parameters = new object[] { passwordParam };
                myParams.RequestUri = new Uri(apiURL);
                myParams.RestMethod = RestMethod.POST;
                myParams.TransactionKey = Guid.NewGuid();

                result = ServiceHelper.CallRestService(myParams);
            }
            catch (Exception e)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al solicitar encriptación de la constraseña",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });
            }

            return result;
        }

        /// <summary>
        /// Posts the Login entity as JSON to the CreateUser URL without local encryption and
        /// returns the raw reply. If anything throws, the error is logged and null is returned.
        /// </summary>
        public static string CreateLoginAPI(Schema.Entities.Login param)
        {
            string result = null;
            string apiURL = null;

            try
            {
                apiURL = ConfigUtil.Get("CreateUser");

                CallServiceParams myParams = new CallServiceParams();
                myParams.AuthorizationHeader = string.Empty;
                myParams.Format = Format.JSON;
                myParams.Parameters = new object[] { param };
                myParams.RequestUri = new Uri(apiURL);
                myParams.RestMethod = RestMethod.POST;
                myParams.TransactionKey = Guid.NewGuid();

                result = ServiceHelper.CallRestService(myParams);
            }
            catch (Exception e)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al encriptar la constraseña",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });
            }

            return result;
        }

        /// <summary>
        /// Sends the password and key unchanged to the DecryptPassword endpoint, and treats a
        /// non-null reply as EncryptL1 output to decrypt with the same key. If DecryptL1 throws, it
        /// has already logged the error; the catch here logs it again and the method returns the
        /// undecrypted reply, because result already holds it.
        /// </summary>
        public static string CallDecryptAPI(string password, string key)
        {
            string result = null;
            string apiURL = null;

            try
            {
                apiURL = ConfigUtil.Get("DecryptPassword");
                GetPasswordParam passwordParam = new GetPasswordParam()
                {
                    Password = password,
                    Key = key
                };

                CallServiceParams myParams = new CallServiceParams();
                myParams.AuthorizationHeader = string.Empty;
                myParams.Format = Format.JSON;
                myParams.Parameters = new object[] { passwordParam };
                myParams.RequestUri = new Uri(apiURL);
                myParams.RestMethod = RestMethod.POST;
                myParams.TransactionKey = Guid.NewGuid();

                result = ServiceHelper.CallRestService(myParams);

                // A null reply skips local decryption and is returned as null.
                if (result != null)
                {
                    result = DecryptL1(result, key);
                }
            }
            catch (Exception e)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al solicitar desencripción de la constraseña",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });
            }

            return result;
        }

        /// <summary>
        /// Same flow and failure behavior as CallDecryptAPI, against the DecryptPasswordComercial
        /// setting.
        /// </summary>
        public static string CallDecryptAPIComercial(string password, string key)
        {
            string result = null;
            string apiURL = null;

            try
            {
                apiURL = ConfigUtil.Get("DecryptPasswordComercial");
                GetPasswordParam passwordParam = new GetPasswordParam()
                {
                    Password = password,
                    Key = key
                };

                CallServiceParams myParams = new CallServiceParams();
                myParams.AuthorizationHeader = string.Empty;
                myParams.Format = Format.JSON;
                myParams.Parameters = new object[] { passwordParam };
                myParams.RequestUri = new Uri(apiURL);
                myParams.RestMethod = RestMethod.POST;
                myParams.TransactionKey = Guid.NewGuid();

                result = ServiceHelper.CallRestService(myParams);

                if (result != null)
                {
                    result = DecryptL1(result, key);
                }
            }
            catch (Exception e)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al solicitar desencripción de la constraseña",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });
            }

            return result;
        }

        /// <summary>
        /// Like CallDecryptAPI against DecryptPasswordNominas, but the password is URL-encoded
        /// before it is sent. The base64 characters '+', '/' and '=' become %2b, %2f and %3d.
        /// </summary>
        public static string CallDecryptAPINominas(string password, string key)
        {
            string result = null;
            string apiURL = null;

            try
            {
                apiURL = ConfigUtil.Get("DecryptPasswordNominas");
                GetPasswordParam passwordParam = new GetPasswordParam()
                {
                    Password = System.Web.HttpUtility.UrlEncode(password),
                    Key = key
                };

                CallServiceParams myParams = new CallServiceParams();
                myParams.AuthorizationHeader = string.Empty;
                myParams.Format = Format.JSON;
                myParams.Parameters = new object[] { passwordParam };
                myParams.RequestUri = new Uri(apiURL);
                myParams.RestMethod = RestMethod.POST;
                myParams.TransactionKey = Guid.NewGuid();

                result = ServiceHelper.CallRestService(myParams);

                if (result != null)
                {
                    // As in the other decrypt wrappers, a failure here leaves result holding the
                    // service's raw reply.
                    result = DecryptL1(result, key);
                }
            }
            catch (Exception e)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al solicitar desencripción de la constraseña",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });
            }

            return result;
        }

        /// <summary>
        /// Encrypts locally, then posts to EncryptPasswordNominas. Unlike the Nominas decrypt, the
        /// ciphertext is sent without URL encoding.
        /// </summary>
        public static string CallEncryptAPINominas(string password, string key)
        {
            string result = null;
            string apiURL = string.Empty;

            try
            {
                apiURL = ConfigUtil.Get("EncryptPasswordNominas");
                password = EncryptL1(password, key);
                GetPasswordParam passwordParam = new GetPasswordParam()
                {
                    Password = password,
                    Key = key
                };

                CallServiceParams myParams = new CallServiceParams();
                myParams.AuthorizationHeader = string.Empty;
                myParams.Format = Format.JSON;
                myParams.Parameters = new object[] { passwordParam };
                myParams.RequestUri = new Uri(apiURL);
                myParams.RestMethod = RestMethod.POST;
                myParams.TransactionKey = Guid.NewGuid();

                result = ServiceHelper.CallRestService(myParams);
            }
            catch (Exception e)
            {
                TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                {
                    ProblemId = ExceptionsCatalog.ERR_GENERIC,
                    Message = $"Se generó la excepción {e.Message} al solicitar encriptación de la constraseña",
                    Timestamp = DateTime.Now,
                    SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                });
            }

            return result;
        }
    }
}
