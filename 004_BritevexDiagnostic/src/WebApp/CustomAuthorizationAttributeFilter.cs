/*
 * Authorization filter attribute that answers 401 to requests not coming from the local machine. A
 * request still passes when the attribute sets skipIpValidation or when the route is one of three
 * whitelisted Diagnosticador actions. The filter sets context.Result only on rejection and leaves
 * allowed requests untouched.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

using System;
using System.Linq;

namespace Britevex.Diagnostic.WebApp
{
    [AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public class CustomAuthorizationAttributeFilter : System.Attribute, IAuthorizationFilter
    {
        public bool skipIpValidation { get; set; }

        public CustomAuthorizationAttributeFilter()
        {
            skipIpValidation = false;
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            string methodName;

            try
            {
                // A missing route key makes the indexer throw; the empty name then matches no
                // whitelist entry.
                methodName = context.ActionDescriptor.RouteValues["controller"] + "/" + context.ActionDescriptor.RouteValues["action"];
            }
            catch
            {
                methodName = "";
            }

            // Any one of the three conditions is enough to let the request through.
            if (!skipIpValidation && !IsValidIp(context) && !methodIsWhiteList(methodName))
            {
                context.Result = new UnauthorizedResult();
            }
        }

        private bool methodIsWhiteList(string method)
        {
            string[] whiteList = {"Diagnosticador/GetSystemProductVersion"
                , "Diagnosticador/GetProductsInstalled"
                , "Diagnosticador/GetADDData"};

            return whiteList.Contains(method);
        }

        private bool IsValidIp(AuthorizationFilterContext context)
        {
            string originIP = context.HttpContext.Connection.RemoteIpAddress.ToString().ToLower();
            string localhostIP = context.HttpContext.Connection.LocalIpAddress.ToString().ToLower();

            // Includes the server's own address, so a client on the same machine that reaches it
            // by a LAN address also passes. The comparison uses the lowercase string form.
            string[] ipPermitidas = new[] { "127.0.0.1", "localhost", "::1", localhostIP };

            if (!ipPermitidas.Contains(originIP))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
