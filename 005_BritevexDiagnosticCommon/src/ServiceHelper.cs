/*
 * Sends HTTP requests to REST services through HttpWebRequest and returns or reports the
 * responses. The CallRestService overloads and their variants serialize their arguments with
 * Json.NET and all end in the private CallService, which sets the verb, content type,
 * Authorization and TransactionKey headers, writes a UTF-8 body and returns the response text.
 * CallService turns every failure into a thrown CallRestException, built from the service's JSON
 * error body when that parses. CallServiceAdvancedAsync is a separate path driven by a
 * RequestParams: it builds a query string or JSON body, can save the response to a file, and
 * reports most failures in the returned Response instead of throwing. The VerifyService overloads
 * only probe a URL with GET.
 */
using Britevex.Diagnostic.Schema.Params_Results;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;

namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Every member is static and works only on its arguments; no state is kept between calls.
    /// </summary>
    public class ServiceHelper
    {
        /// <summary>
        /// Serializes each non-null argument to JSON and concatenates the results with no
        /// separator, so one object gives one JSON document but two give {"a":1}{"b":2}; no
        /// arguments, or only nulls, give an empty body. The TransactionKey header is sent empty.
        /// </summary>
        public static string CallRestService(Format restType, RestMethod restConstant, string authorizationHeader, Uri requestUri, params object[] parameters)
        {
            string _PayLoad = string.Empty;
            StringBuilder sb = new StringBuilder();
            if (parameters != null && parameters.Count() != 0)
            {
                foreach (var item in parameters)
                {
                    if (item != null)
                    {
                        sb.Append(JsonConvert.SerializeObject(item));
                    }
                }
            }

            return CallService(restType, restConstant, authorizationHeader, requestUri, serializedParameters: sb.ToString());
        }

        /// <summary>
        /// Same concatenation as the params overload, but null items are not skipped. A Guid.Empty
        /// transaction key sends an empty TransactionKey header; any other key is sent in its
        /// default string form.
        /// </summary>
        public static string CallRestService(CallServiceParams serviceParams)
        {
            string _PayLoad = string.Empty;
            StringBuilder sb = new StringBuilder();
            string transactionKey = String.Empty;

            if (serviceParams.Parameters != null && serviceParams.Parameters.Count() != 0)
            {
                foreach (var item in serviceParams.Parameters)
                {
                    sb.Append(JsonConvert.SerializeObject(item));
                }
            }

            if (serviceParams.TransactionKey != Guid.Empty)
            {
                transactionKey = serviceParams.TransactionKey.ToString();
            }

            return CallService(serviceParams.Format, serviceParams.RestMethod, serviceParams.AuthorizationHeader, serviceParams.RequestUri, serializedParameters: sb.ToString(), TransactionKey: transactionKey);
        }

        /// <summary>
        /// Like the params overload, but null items are serialized too and the given key is always
        /// sent in the TransactionKey header, with no special case for Guid.Empty.
        /// </summary>
        public static string CallRestServiceTransactions(Format restType, RestMethod restConstant, string authorizationHeader, Uri requestUri, Guid TransactionKey, params object[] parameters)
        {
            string _PayLoad = string.Empty;
            StringBuilder sb = new StringBuilder();
            if (parameters != null && parameters.Count() != 0)
            {
                foreach (var item in parameters)
                {
                    sb.Append(JsonConvert.SerializeObject(item));
                }
            }

            return CallService(restType, restConstant, authorizationHeader, requestUri, sb.ToString(),TransactionKey.ToString());
        }

        /// <summary>
        /// Sends a GET to serviceURL + "help/operations/" + endPoint and discards the response; the
        /// parts are joined as plain strings, so serviceURL needs its trailing slash. Any failure,
        /// including an error status that GetResponse raises as WebException, surfaces as a plain
        /// Exception with a fixed message.
        /// </summary>
        public static void VerifyService(string serviceURL, string endPoint)
        {
            try
            {
                string helpEndPoint = "help/operations/";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serviceURL + helpEndPoint + endPoint);
                request.Method = "GET";
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                var _messageResult = string.Format("El servicio {0} no fue encontrado.", serviceURL + endPoint);
                throw new Exception("No existe el servicio ");
            }
        }

        /// <summary>
        /// Returns whether the GET response status equals expectedStatusCode. GetResponse throws
        /// WebException for 4xx and 5xx statuses, so passing such a code leads to an exception
        /// rather than true; false comes only from a non-error status that differs, e.g. 204 when
        /// 200 was expected.
        /// </summary>
        public static bool VerifyService(string serviceURL, HttpStatusCode expectedStatusCode)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serviceURL);
                request.Method = "GET";
                // The using statement's body is the if/else below, so the response is disposed
                // before either result is returned.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                if (response.StatusCode == expectedStatusCode)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                var _messageResult = string.Format("El servicio {0} no fue encontrado.", serviceURL); ;
                throw new Exception("No existe el servicio ");
            }

        }

        /// <summary>
        /// Sends an already serialized body unchanged; the TransactionKey header is sent empty.
        /// </summary>
        public static string callRestServiceSerializedInputParams(Format restType, RestMethod restConstant, string authorizationHeader, Uri requestUri, string serializedParameters)
        {
            string _PayLoad = string.Empty;
            return CallService(restType, restConstant, authorizationHeader, requestUri, serializedParameters);
        }

        /// <summary>
        /// JSON content type, empty Authorization header, no body, and a fresh random transaction
        /// key per call. The url must be absolute, since new Uri(string) rejects relative text with
        /// UriFormatException.
        /// </summary>
        public static string CallRestService(string url, RestMethod restType)
        {
            CallServiceParams serviceParams = new CallServiceParams();
            serviceParams.AuthorizationHeader = string.Empty;
            serviceParams.Format = Format.JSON;
            serviceParams.Parameters = new object[0];
            serviceParams.RequestUri = new Uri(url);
            serviceParams.RestMethod = restType;
            serviceParams.TransactionKey = Guid.NewGuid();
            return CallRestService(serviceParams);
        }

        /// <summary>
        /// Returns the whole response body as text. Every failure path throws, so an empty result
        /// only means the service answered with an empty body.
        /// </summary>
        private static string CallService(Format restType, RestMethod restConstant, string authorizationHeader, Uri requestUri, string serializedParameters, string TransactionKey = "")
        {
            string _Result = string.Empty;
            try
            {

                // OriginalString keeps the URI text exactly as the caller wrote it rather than its
                // normalized form.
                var request = (HttpWebRequest)WebRequest.Create((requestUri).OriginalString);
                // Format "g" yields the enum member name, so RestMethod names must be valid HTTP
                // verbs such as GET or POST.
                request.Method = restConstant.ToString("g");
                // 1200000 ms, i.e. 20 minutes, applies to both GetRequestStream and GetResponse.
                request.Timeout = 1200000;
                // Formats other than JSON and XML give an empty content type.
                request.ContentType = resolveContentType(restType);

                ContentHelper contentHelper;
                var content = string.Empty;
                int contentLength = 0;
                // Both headers are always set, even when their values are empty strings.
                request.Headers["Authorization"] = authorizationHeader;
                request.Headers["TransactionKey"] = TransactionKey;

                if (!string.IsNullOrEmpty(serializedParameters))
                {
                    // ContentLength is the UTF-8 byte count, not the character count, and must be
                    // set before the request stream is opened.
                    var data = Encoding.UTF8.GetBytes(serializedParameters);
                    request.ContentLength = data.Length;
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
                else
                {
                    // Without a body the length is sent explicitly as 0.
                    request.ContentLength = contentLength;
                }

                // Error statuses make GetResponse throw WebException, which sends control to the
                // catch block below.
                var response = (HttpWebResponse)request.GetResponse();

                var responseString = new StreamReader(response.GetResponseStream()).ReadToEnd();

                _Result = responseString;

            }
            catch (Exception exception)
            {
                var _messagestr = WebExceptionUtil.GetWebExceptionMessage(exception);
                // mtd is CallService itself, so its details are what every CallRestException from
                // here reports.
                var mtd = MethodBase.GetCurrentMethod();

                // A non-empty message is first read as the service's JSON error body.
                if (!string.IsNullOrEmpty(_messagestr))
                {
                    try
                    {
                        // If it parses, manageWebException always throws a CallRestException
                        // carrying the service's transaction id, message and detail.
                        var _ContentHelper = JsonConvert.DeserializeObject<ContentHelper>(_messagestr);
                        manageWebException(_ContentHelper, mtd);
                    }
                    catch (CallRestException cre)
                    {
                        // Rethrown here so the catch-all below does not replace it with the
                        // default exception.
                        throw cre;
                    }
                    catch (Exception ex)
                    {
                        // Reached when the message is not ContentHelper JSON or building the
                        // detailed exception fails; the raw message text is kept.
                        throw new CallRestException().getDefault(mtd, _messagestr);
                    }

                }
                else
                {
                    // With no message extracted, the full exception text, including its stack
                    // trace, becomes the message.
                    throw new CallRestException().getDefault(mtd, exception.ToString());
                }
            }
            return _Result;
        }

        /// <summary>
        /// Unlike CallService, most failures are not thrown: the returned Response holds the text
        /// body in data on success, or success set to false and one message on error.
        /// </summary>
        public static async Task<Response<string>> CallServiceAdvancedAsync(RequestParams parameters)
        {
            Response<string> _result = new Response<string>();
            string _jsonParams = "";

            // GET parameters are appended to parameters.url itself, so the caller's object is
            // changed and reusing it appends them again. Keys and values go in as given, without
            // URL encoding. Example: "svc/list" with a=1, b=2 becomes "svc/list?a=1&b=2"; if the
            // url already holds "?", the first separator is "&" too.
            if (parameters.method == RequestMethods.GET)
            {
                string _joinChar = "?";
                foreach (KeyValuePair<string, string> param in parameters.parameters)
                {
                    if (parameters.url.Contains(_joinChar))
                    {
                        _joinChar = "&";
                    }
                    string _joinedParameter = _joinChar + param.Key + "=" + param.Value;
                    parameters.url += _joinedParameter;
                }
                // Drops a slash just before the query, e.g. "svc/list/?a=1" becomes
                // "svc/list?a=1".
                parameters.url = parameters.url.Replace("/?", "?");
            }
            else if (parameters.method == RequestMethods.POST)
            {
                // POST parameters become a flat JSON object of escaped string values, e.g.
                // {"x":"1","y":"2"}.
                string _joinChar = "";
                _jsonParams = "{";

                foreach (KeyValuePair<string, string> param in parameters.parameters)
                {
                    string _joinedParameter = _joinChar + JsonConvert.ToString(param.Key) + ":" + JsonConvert.ToString(param.Value);
                    _joinChar = ",";
                    _jsonParams += _joinedParameter;
                }
                _jsonParams += "}";
            }

            // Verbs other than GET and POST have an empty body unless this is set.
            if (!string.IsNullOrEmpty(parameters.preFormatedParameters))
            {
                _jsonParams = parameters.preFormatedParameters;
            }

            try
            {
                using (var httpClient = new HttpClient())
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(parameters.url);
                    // The RequestMethods member name becomes the HTTP verb.
                    request.Method = parameters.method.ToString();
                    request.ContentType = parameters.contentType;

                    if (!string.IsNullOrEmpty(_jsonParams))
                    {
                        // Set first from the character count and corrected below when UTF-8 needs
                        // more bytes.
                        request.ContentLength = _jsonParams.Length;
                    }

                    // Zero or negative keeps HttpWebRequest's default timeout.
                    if (parameters.requestTimeout > 0)
                    {
                        request.Timeout = parameters.requestTimeout;
                    }

                    // Restricted headers such as Content-Type or Content-Length cannot be set
                    // through Headers; the resulting ArgumentException lands in the general catch
                    // and is reported in the result.
                    foreach (var entry in parameters.headers)
                    {
                        request.Headers[entry.Key] = entry.Value;
                    }

                    var data = Encoding.UTF8.GetBytes(_jsonParams);
                    
                    //Correccion para caracteres especiales.
                    if (!string.IsNullOrEmpty(_jsonParams) && data.Length != _jsonParams.Length)
                    {
                        // Example: {"k":"ñ"} is 9 characters but 10 UTF-8 bytes, so the length
                        // becomes 10.
                        request.ContentLength = data.Length;
                    }

                    // GET sends no body even when preFormatedParameters is set; every other verb
                    // writes the body, and a POST without parameters sends "{}".
                    if (parameters.method != RequestMethods.GET)
                    {
                        using (var stream = request.GetRequestStream())
                        {
                            await stream.WriteAsync(data, 0, data.Length);
                        }
                    }

                    // Error statuses raise WebException here and go to the first catch.
                    HttpWebResponse response = (HttpWebResponse) await request.GetResponseAsync();
                    string _responseString = "";
                    // TXT reads the body as text, FILE streams it to disk, and any other output
                    // type leaves the body unread and data unset.
                    if (parameters.output.Type == TypeRequestOutput.TXT)
                    {
                        _responseString = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    }
                    else if (parameters.output.Type == TypeRequestOutput.FILE)
                    {
                        Stream responseStream = response.GetResponseStream();
                        int count = 0;
                        // File.Create creates or overwrites the file at filePath; the body is
                        // copied in 1 KB chunks until Read returns 0, and that last Write writes
                        // nothing.
                        using (Stream output = File.Create(parameters.output.filePath))
                        {
                            const int size = 1024;
                            byte[] buffer = new byte[size];
                            int bytesRead;
                            do
                            {
                                bytesRead = responseStream.Read(buffer, 0, buffer.Length);
                                output.Write(buffer, 0, bytesRead);
                                count += bytesRead;
                            } while (bytesRead > 0);
                        }
                        if (responseStream != null)
                            responseStream.Close();
                    }
                    
                    // data stays unset for FILE output and for an empty text body.
                    if (!string.IsNullOrEmpty(_responseString))
                    {
                        _result.data = _responseString;
                    }

                    if (response != null)
                        response.Close();
                }
            }
            catch (WebException webException)
            {
                // Builds a multi-line message: the exception text and status, then for protocol
                // errors, where the server answered with an error status, the status code,
                // description and response body.
                StringBuilder _responseStringBuilder = new StringBuilder();
                _responseStringBuilder.AppendLine("ERROR:" + webException.Message + ". STATUS: " + webException.Status.ToString());
                if (webException.Status == WebExceptionStatus.ProtocolError)
                {
                    var _response = (HttpWebResponse)webException.Response;
                    _responseStringBuilder.AppendLine(string.Format("Status Code : {0}", _response.StatusCode));
                    _responseStringBuilder.AppendLine(string.Format("Status Description : {0}", _response.StatusDescription));
                    try
                    {
                        var _streamReader = new StreamReader(_response.GetResponseStream());
                        _responseStringBuilder.AppendLine(_streamReader.ReadToEnd());
                    }
                    catch (WebException ex)
                    {
                        // A WebException while reading the error body leaves this method; a
                        // sibling catch clause does not catch it, so the caller gets the exception
                        // instead of a Response.
                        throw;
                    }
                }

                _result.success = false;
                _result.messages.Add(new ResponseMessage { type = MessageType.Message, message = "MensajePendiente: " + _responseStringBuilder });
            }
            catch (Exception ex)
            {
                _result.success = false;
                // Other failures, such as a malformed url, a restricted header or a file write
                // error, are reported the same way using only their Message.
                _result.messages.Add(new ResponseMessage { type = MessageType.Message, message = "MensajePendiente: " + ex.Message });
            }

            return _result;
        }

        /// <summary>
        /// Always throws. Pairs the i-th parameter name of mtd with its i-th generic type argument
        /// serialized as JSON; for a non-generic method such as CallService the loop runs zero
        /// times and Arguments stays empty. If the service's ServiceException text is not valid
        /// ServiceException JSON, deserializing it throws first, and CallService then falls back to
        /// the default exception.
        /// </summary>
        private static void manageWebException(ContentHelper contentHelper, MethodBase mtd)
        {
            ConcurrentDictionary<string, string> _arguments = new ConcurrentDictionary<string, string>();
            int index = 0;
            foreach (Type typeToProcess in mtd.GetGenericArguments())
            {
                _arguments.TryAdd(mtd.GetParameters()[index].Name.ToString(), JsonConvert.SerializeObject(mtd.GetGenericArguments()[index]));
                index++;
            }
            // The message puts the service's transaction id, message and detail on separate lines.
            var _callRestException = new CallRestException().getDefault(mtd, "TransactionId: " + contentHelper.TransactionID + " \nMessage: " + contentHelper.Message + " \nDetail: " + contentHelper.ServiceException) as CallRestException;
            _callRestException.Arguments = _arguments;
            _callRestException.StackTraceFromService = contentHelper.StackTrace;
            _callRestException.ServiceExceptionDetail = JsonConvert.DeserializeObject<ServiceException>(contentHelper.ServiceException);
            _callRestException.TransactionID = contentHelper.TransactionID;
            throw _callRestException;
        }

        /// <summary>
        /// Same argument pairing as the overload above, but the exception carries only the given
        /// message.
        /// </summary>
        private static void manageWebException(string message,MethodBase mtd)
        {
            ConcurrentDictionary<string, string> _arguments = new ConcurrentDictionary<string, string>();
            int index = 0;
            foreach (Type typeToProcess in mtd.GetGenericArguments())
            {
                _arguments.TryAdd(mtd.GetParameters()[index].Name.ToString(), JsonConvert.SerializeObject(mtd.GetGenericArguments()[index]));
                index++;
            }
            var _callRestException = new CallRestException().getDefault(mtd, message.ToString()) as CallRestException;
            _callRestException.Arguments = _arguments;
            throw _callRestException;
        }

        /// <summary>
        /// JSON gives "application/json", XML gives "application/xml", and any other Format an
        /// empty string.
        /// </summary>
        internal static string resolveContentType(Format restType)
        {
            string _result = string.Empty;
            switch (restType)
            {
                case Format.JSON:
                    _result = string.Format("{0}/json", "application");
                    break;

                case Format.XML:
                    _result = string.Format("{0}/xml", "application");
                    break;
            }

            return _result;
        }

        /// <summary>
        /// Shape of the JSON error body the service returns; Json.NET fills these properties by
        /// name, and CallService uses a successful parse to build a detailed CallRestException.
        /// </summary>
        public class ContentHelper
        {
            public string Message { get; set; }
            public int ErrorCode { get; set; }
            public string TransactionID { get; set; }
            public string ServiceException { get; set; }
            public string StackTrace { get; set; }
        }
    }
}
