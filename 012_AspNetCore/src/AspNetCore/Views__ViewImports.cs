using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

namespace AspNetCore
{
    /// <summary>
    /// Contributes no output; returns a completed task since nothing is awaited.
    /// </summary>
    public class Views__ViewImports : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            return Task.CompletedTask;
        }
    }
}
