/*
 * Serves the help page by returning its default view with no model or view data.
 */
using Britevex.Diagnostic.WebApp.Properties;
using Microsoft.AspNetCore.Mvc;


namespace Britevex.Diagnostic.WebApp.Controllers
{
    public class HelpController : Controller
    {
        public IActionResult Help()
        {
            return View();
        }
    }
}
