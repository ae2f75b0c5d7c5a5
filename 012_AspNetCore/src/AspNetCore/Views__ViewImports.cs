/*
 * Page registered for /Views/_ViewImports.cshtml whose ExecuteAsync writes nothing and returns an
 * already completed task, so rendering it produces no output.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views__ViewImports), @"mvc.1.0.view", @"/Views/_ViewImports.cshtml")]
namespace AspNetCore
{
    public class Views__ViewImports : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            return Task.CompletedTask;
        }
    }
}
