/*
 * Loads appsettings.json from the assembly's directory once, on first use, into a key-value map
 * and serves top-level settings from it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;

namespace Britevex.Diagnostic.Common
{
    public static class ConfigUtil
    {
        private static IDictionary<string, object> appSettings;

        static ConfigUtil()
        {
            appSettings = JsonConvert.DeserializeObject<ExpandoObject>(File.ReadAllText(Path.Combine(AssemblyHelper.Directory, "appsettings.json")), new Newtonsoft.Json.Converters.ExpandoObjectConverter());
        }
        public static string Get(string key)
        {
            object data = null;
            appSettings.TryGetValue(key, out data);

            // A missing key leaves data null, so ToString throws; GetObject returns null instead,
            // and a nested JSON object comes back as an ExpandoObject.
            return data.ToString();
        }

        public static object GetObject(string key)
        {
            object data = null;
            appSettings.TryGetValue(key, out data);
            return data;
        }
    }
}
