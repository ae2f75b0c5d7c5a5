using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

namespace WebSPAReact.Pages
{
    /// <summary>
    /// Renders nothing and completes synchronously with a finished task.
    /// </summary>
    public class Pages__ViewImports : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            return Task.CompletedTask;
        }
    }
}
