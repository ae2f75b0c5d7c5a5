/*
 * Exposes the automatic-update settings and the update log to the web page as JSON. Each action
 * creates its own AutomaticUpdateManager, calls one of its methods and turns the outcome into a
 * response. Exceptions are written to the console rather than returned, so callers receive an
 * empty list or false instead of an error status.
 */
using Britevex.Diagnostic.Core;
using Britevex.Diagnostic.Core.Scheduler;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Britevex.Diagnostic.WebApp.Controllers
{  
    public class ActualizacionesController : Controller
    {       
        public IActionResult Actualizaciones()
        {
            return View();
        }


        public IActionResult GetConfigurationProduct()
        {
            List<GetConfigurationObjectProduct> listaResultado = new List<GetConfigurationObjectProduct>();
            try
            {
                AutomaticUpdateManager automaticUpdateManager = new AutomaticUpdateManager();
                GetConfigurationObjectResult result = automaticUpdateManager.getUpdateConfiguration();
                // A null configuration result leaves the list empty, so the client gets an empty
                // JSON array rather than null.
                if (result != null)
                {
                    listaResultado.AddRange(result.products);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine( "Error. Detalles del error:" + e.ToString());
            }
            return Json(listaResultado);
        }


        [HttpPost]
        public IActionResult SaveConfigurationProduct([FromBody] GetConfigurationObjectProductList saveData)
        {
            bool resultado=false;
            try
            {
                AutomaticUpdateManager automaticUpdateManager = new AutomaticUpdateManager();
                resultado = automaticUpdateManager.saveUpdateConfiguration(saveData);

            }
            catch(Exception e)
            {
                Console.WriteLine("Error. Detalles del error:" + e.ToString());
                // The client sees false whether the manager returned false or threw.
                resultado = false;
            }
            return Json(resultado);
        }

        public IActionResult GetUpdatesLogReport()
        {
            List<GetLogUpdateRegisterResultNw> listadoRegistrosNw = new List<GetLogUpdateRegisterResultNw>();
            try
            {
                AutomaticUpdateManager automaticUpdateManager = new AutomaticUpdateManager();
                // If readLogRegisters throws, the assignment never happens, so the empty list
                // created above is returned with status 200.
                listadoRegistrosNw = automaticUpdateManager.readLogRegisters();
            }
            
            catch (Exception e)
            {
                Console.WriteLine("Error. Detalles del error:" + e.ToString());
            }
            return Ok(listadoRegistrosNw);
        }
        
    }
}
