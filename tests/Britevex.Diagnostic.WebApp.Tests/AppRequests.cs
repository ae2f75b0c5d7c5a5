using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Britevex.Diagnostic.WebApp.Tests
{
    /// <summary>
    /// A request to the app's own host from the given caller address; a JSON body when one is given;
    /// with a cookie container, the session cookie goes from one call to the next.
    /// </summary>
    static class AppRequests
    {
        public static async Task<(int status, string body)> Send(this WebApplicationFactory<Program> factory, string method, string path, string json = null, string remoteIp = "127.0.0.1", string localIp = "127.0.0.1", CookieContainer cookies = null)
        {
            var host = new Uri("http://localhost/");
            HttpContext context = await factory.Server.SendAsync(c =>
            {
                c.Request.Method = method;
                c.Request.Path = path.Split('?')[0];
                c.Request.QueryString = new QueryString(path.Contains('?') ? path.Substring(path.IndexOf('?')) : "");
                c.Connection.RemoteIpAddress = IPAddress.Parse(remoteIp);
                c.Connection.LocalIpAddress = IPAddress.Parse(localIp);
                if (cookies != null)
                    c.Request.Headers.Cookie = cookies.GetCookieHeader(host);
                if (json != null)
                {
                    c.Request.ContentType = "application/json";
                    c.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(json));
                }
            });
            if (cookies != null)
                foreach (string cookie in context.Response.Headers.SetCookie)
                    cookies.SetCookies(host, cookie);
            return (context.Response.StatusCode, new StreamReader(context.Response.Body).ReadToEnd());
        }
    }
}
