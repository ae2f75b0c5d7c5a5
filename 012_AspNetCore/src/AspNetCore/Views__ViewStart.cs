using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Razor;

namespace AspNetCore
{
    public class Views__ViewStart : RazorPage<object>
    {
        public override Task ExecuteAsync()
        {
            // Every view under this folder renders inside _Layout unless it sets its own Layout.
            Layout = "_Layout";
            return Task.CompletedTask;
        }
    }
}
