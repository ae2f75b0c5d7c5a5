/*
 * Checks a URL against an expected HTTP status through ServiceHelper.VerifyService and returns its
 * result; exceptions are rethrown.
 */
using System;
using System.Net;

namespace Britevex.Diagnostic.Common.WebService
{
    public static class WebServiceUtil
    {
        public static bool Verify(string url, HttpStatusCode statusCode)
        {
            try
            {
                return ServiceHelper.VerifyService(url, statusCode);                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
