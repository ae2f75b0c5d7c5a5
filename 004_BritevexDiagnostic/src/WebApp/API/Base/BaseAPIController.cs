/*
 * Base API controller routed under api/ plus the controller name, with helpers that read and write
 * session strings.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace Britevex.Diagnostic.WebApp.API.Base
{
    [Route("api/[controller]")]
    public class BaseAPIController : Controller
    {


        internal void SetSessionToSerialize(string key, object valueToSerialize)
        {
            // Stores the object as JSON text; callers read it back as a string through GetSession
            // and deserialize it themselves.
            this.HttpContext.Session.SetString(key, JsonConvert.SerializeObject(valueToSerialize));
        }
        internal void SetSession(string key, string value)
        {
            this.HttpContext.Session.SetString(key, value);
        }

        internal string GetSession(string key)
        {
            // Returns null when the key is absent.
            return this.HttpContext.Session.GetString(key);
        }

    }
}
