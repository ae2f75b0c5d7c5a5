/*
 * Returns three pages that each set the same fixed message in view data, plus an error page that
 * carries an identifier for the current request.
 */
using Britevex.Diagnostic.WebApp.Models;
using Microsoft.AspNetCore.Mvc;
using System.Diagnostics;

namespace Britevex.Diagnostic.WebApp.Controllers
{
    public class HomeController : Controller
    {

        public IActionResult BuscaActualizaciones()
        {
            ViewData["Message"] = "Your application description page.";

            return View();
        }

        public  IActionResult DialogConta()
        {
            ViewData["Message"] = "Your application description page.";

            return View();
        }

        public IActionResult BitacoraActualizaciones()
        {
            ViewData["Message"] = "Your application description page.";

            return View();
        }

        
        public IActionResult Error()
        {
            // Uses the ambient Activity id when one is current so the error can be matched to
            // traced work, and falls back to the request's trace identifier otherwise.
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }

        public class Version
        {
            public string Description
            {
                get; set;
            }
        }

    }
}
