/*
 * Middleware that ends DELETE, PUT, PATCH, OPTIONS and TRACE requests with 405 and a plain-text
 * body, and passes every other method to the next component.
 */
namespace Britevex.Diagnostic.WebApp
{
    using Microsoft.AspNetCore.Http;

    using System.Threading.Tasks;

    public class VerbsMiddleware
    {
        private readonly RequestDelegate _next;
        private string[] VerbsToExclude = { "DELETE", "PUT", "PATCH", "OPTIONS", "TRACE", "PATCH" };

        public VerbsMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            // Matching is exact, case-sensitive string equality against Request.Method.
            if (System.Linq.Enumerable.Contains(VerbsToExclude, context.Request.Method))
            {
                context.Response.StatusCode = 405;
                await context.Response.WriteAsync("Method Not Allowed");
                return;
            }

            await _next.Invoke(context);
        }
    }
}
