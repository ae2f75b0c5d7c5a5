/*
 * Holds one UMA value: a decimal amount and its validity date kept as a string.
 */
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class UMARenglones
    {
        [JsonProperty("FechaVigencia")]
        public string FechaVigencia { get; set; }


        [JsonProperty("Valor")]
        public decimal Valor { get; set; }
    }
}
