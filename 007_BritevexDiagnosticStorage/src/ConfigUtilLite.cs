/*
 * Loads appsettings.json from the assembly's folder once, on first use of the class, into a
 * dictionary of top-level keys. It then returns values by key, either as text or as the parsed
 * object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Dynamic;
using System.IO;

namespace Britevex.Diagnostic.Storage
{
    public static class ConfigUtilLite
    {
        private static System.Collections.Generic.IDictionary<string, object> appSettings;
        static ConfigUtilLite()
        {
            // ExpandoObjectConverter turns nested JSON objects into ExpandoObject and arrays into
            // lists, so GetObject can return those structures.
            appSettings = JsonConvert.DeserializeObject<ExpandoObject>(
                File.ReadAllText(Path.Combine(AssemblyHelperLite.Directory, "appsettings.json")),
                new ExpandoObjectConverter());
        }
        public static string Get(string key)
        {
            object objectValue = null;
            appSettings.TryGetValue(key, out objectValue);
            return objectValue.ToString();
        }
        public static object GetObject(string key)
        {
            object objectValue = null;
            appSettings.TryGetValue(key, out objectValue);
            return objectValue;
        }
    }
}
