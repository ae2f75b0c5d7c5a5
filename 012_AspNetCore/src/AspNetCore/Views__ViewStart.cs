/*
 * Sets the layout for views under /Views to the page named "_Layout" and writes no output of its
 * own, returning an already completed task.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views__ViewStart), @"mvc.1.0.view", @"/Views/_ViewStart.cshtml")]
namespace AspNetCore
{
    public class Views__ViewStart : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            Layout = "_Layout";
            return Task.CompletedTask;
        }
    }
}
