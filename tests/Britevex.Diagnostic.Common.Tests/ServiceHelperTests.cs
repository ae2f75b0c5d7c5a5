/*
 * Checks ServiceHelper's REST calls and EncryptDecrypt.CallDecryptAPI against LocalServer. Its
 * handler records what arrived, so each test can compare the method, path, headers and body with
 * what was sent, and check how answers and error statuses come back. The assembly attribute turns
 * off parallel test runs, since every LocalServer binds the same fixed port and two at once would
 * conflict.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Britevex.Diagnostic.Common.Install;
using Britevex.Diagnostic.Schema.Params_Results;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Britevex.Diagnostic.Common.Tests
{
    public class ServiceHelperTests
    {
        [Fact]
        public void CallRestServiceSendsParametersAndHeaders()
        {
            string seen = null;
            using (new LocalServer((request, body) =>
            {
                // A missing header is null and interpolates as empty text, so each field keeps its
                // position in the recorded line.
                seen = $"{request.HttpMethod} {request.Url.AbsolutePath} {request.ContentType} {request.Headers["Authorization"]} {request.Headers["TransactionKey"]} {body}";
                return (200, "true");
            }))
            {
                Guid transaction = Guid.NewGuid();
                string result = ServiceHelper.CallRestService(new CallServiceParams
                {
                    AuthorizationHeader = "Bearer x",
                    Format = Format.JSON,
                    Parameters = new object[] { new GetPasswordParam { Password = "p", Key = "k" } },
                    RequestUri = new Uri(LocalServer.Url + "api/CompareHash"),
                    RestMethod = RestMethod.POST,
                    TransactionKey = transaction
                });

                Assert.True(JsonConvert.DeserializeObject<bool>(result));
                // The parameter object is expected to be sent as JSON in property order, and
                // TransactionKey as the Guid's default text form.
                Assert.Equal($"POST /api/CompareHash application/json Bearer x {transaction} {{\"Password\":\"p\",\"Key\":\"k\"}}", seen);

                // The short overload is expected to send content type application/json too, and to
                // return the answer body unparsed.
                Assert.Equal("true", ServiceHelper.CallRestService(LocalServer.Url + "api/GetLastVersion", RestMethod.GET));
                // The two spaces after the content type show an empty Authorization;
                // TransactionKey and body are left unchecked.
                Assert.StartsWith("GET /api/GetLastVersion application/json  ", seen);
            }
        }

        [Fact]
        public void CallRestServiceErrorsBecomeCallRestException()
        {
            // ServiceException holds JSON itself, so the error body is JSON nesting a JSON string,
            // which is expected to be parsed again into ServiceExceptionDetail.
            var detail = new ServiceHelper.ContentHelper { Message = "falló", TransactionID = "t-1", StackTrace = "pila", ServiceException = "{\"Message\":\"detalle\"}" };
            // Any path but /json gets a plain-text 404, which covers an error body that is not in
            // the ContentHelper shape.
            using (new LocalServer((request, body) => request.Url.AbsolutePath == "/json" ? (500, JsonConvert.SerializeObject(detail)) : (404, "no existe")))
            {
                var fromJson = Assert.Throws<CallRestException>(() => ServiceHelper.CallRestService(LocalServer.Url + "json", RestMethod.GET));
                Assert.Equal("t-1", fromJson.TransactionID);
                Assert.Equal("pila", fromJson.StackTraceFromService);
                Assert.Equal("detalle", fromJson.ServiceExceptionDetail.Message);
                Assert.Contains("falló", fromJson.Message);

                var fromText = Assert.Throws<CallRestException>(() => ServiceHelper.CallRestService(LocalServer.Url + "texto", RestMethod.GET));
                Assert.Contains("no existe", fromText.Message);
            }
        }

        [Fact]
        public async Task CallServiceAdvancedAsyncBuildsGetAndPostRequests()
        {
            string seen = null;
            using (new LocalServer((request, body) =>
            {
                seen = $"{request.HttpMethod} {request.Url.PathAndQuery} {body}";
                return request.Url.AbsolutePath == "/falta" ? (404, "sin ruta") : (200, "respuesta");
            }))
            {
                // The url ends in a slash, yet the expected path is /api?x=1&y=2: the trailing
                // slash is dropped and the parameters follow in the order they were added.
                var get = new RequestParams { url = LocalServer.Url + "api/", method = RequestMethods.GET };
                get.parameters.Add("x", "1");
                get.parameters.Add("y", "2");
                var getResult = await ServiceHelper.CallServiceAdvancedAsync(get);
                Assert.True(getResult.success);
                Assert.Equal("respuesta", getResult.data);
                // The trailing space is the empty body of the GET.
                Assert.Equal("GET /api?x=1&y=2 ", seen);

                string file = Path.GetTempFileName();
                var post = new RequestParams { url = LocalServer.Url + "api/equipo", method = RequestMethods.POST, contentType = "application/json" };
                post.parameters.Add("nombre", "PC01");
                // With FILE output the answer body is expected in the file at filePath, while
                // success is still reported.
                post.output = new RequestOutput { Type = TypeRequestOutput.FILE, filePath = file };
                var postResult = await ServiceHelper.CallServiceAdvancedAsync(post);
                Assert.True(postResult.success);
                // With contentType application/json the POST parameters are expected as a JSON
                // object built from the dictionary.
                Assert.Equal("POST /api/equipo {\"nombre\":\"PC01\"}", seen);
                Assert.Equal("respuesta", File.ReadAllText(file));

                var missing = await ServiceHelper.CallServiceAdvancedAsync(new RequestParams { url = LocalServer.Url + "falta", method = RequestMethods.GET });
                Assert.False(missing.success);
                // A 404 here is expected as a failed result with a message entry, not an exception
                // as in CallRestService.
                Assert.Equal(MessageType.Message, missing.messages[0].type);
                Assert.Contains("sin ruta", missing.messages[0].message);
            }
        }

        [Fact]
        public void CallDecryptAPIUnwrapsTheServiceAnswer()
        {
            GetPasswordParam sent = null;
            using (new LocalServer((request, body) =>
            {
                sent = JsonConvert.DeserializeObject<GetPasswordParam>(body);
                // The handler plays the decrypt service and answers with the password encrypted
                // under the key it received, so CallDecryptAPI is expected to decrypt that answer
                // with the same key.
                return (200, EncryptDecrypt.EncryptL1("contraseña", sent.Key));
            }))
            {
                Assert.Equal("contraseña", EncryptDecrypt.CallDecryptAPI("guardada", "PC01"));
                Assert.Equal("guardada", sent.Password);
                Assert.Equal("PC01", sent.Key);
            }
        }
    }
}
