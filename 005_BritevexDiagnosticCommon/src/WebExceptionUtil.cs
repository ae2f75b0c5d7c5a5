using System;
using System.IO;
using System.Net;

namespace Britevex.Diagnostic.Common
{
    public static class WebExceptionUtil
    {
        /// <summary>
        /// Body of the error response a WebException carries; empty when there is none.
        /// </summary>
        public static string GetWebExceptionMessage(Exception exception)
        {
            string message = string.Empty;
            WebException webException = exception as WebException;
            if (webException != null && webException.Response != null)
            {
                using (StreamReader reader = new StreamReader(webException.Response.GetResponseStream()))
                {
                    message = reader.ReadToEnd();
                }
            }
            return message;
        }
    }
}
