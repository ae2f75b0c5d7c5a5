/*
 * Page registered for /Pages/_ViewImports.cshtml in WebSPAReact whose ExecuteAsync writes nothing
 * and returns an already completed task, so it produces no output.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(WebSPAReact.Pages.Pages__ViewImports), @"mvc.1.0.view", @"/Pages/_ViewImports.cshtml")]
namespace WebSPAReact.Pages
{
    public class Pages__ViewImports : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            return Task.CompletedTask;
        }
    }
}
