/*
 * Wraps the Renglones array of UMA values, which is null if the key is absent.
 */
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class UMA
    {
        [JsonProperty("Renglones")]
        public UMARenglones[] Renglones { get; set; }
    }
}
