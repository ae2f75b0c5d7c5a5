/*
 * Runs a small HTTP server for the service-call tests. Each request body is read whole and passed
 * with the request to the handler. The handler's status and UTF-8 body are written back. Requests
 * are served one at a time on a background task until Dispose closes the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Britevex.Diagnostic.Common.Tests
{
    /// <summary>
    /// HTTP endpoint on 127.0.0.1:18751 (the port appsettings.json names) answering with a handler.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        public const string Url = "http://127.0.0.1:18751/";
        private readonly HttpListener listener = new HttpListener();

        public LocalServer(Func<HttpListenerRequest, string, (int status, string body)> handler)
        {
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Closing the listener makes the pending GetContextAsync throw, which ends the
                    // loop.
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    string requestBody = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var (status, body) = handler(context.Request, requestBody);
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => listener.Close();
    }
}
