/*
 * Holds one table row whose six values, Antiguedad, DiasVacaciones, PorcentajePrima,
 * DiasAguinaldo, DiasAntiguedad and FactorIntegracion, are all decimal, so fractional entries such
 * as 0.25 keep their exact base-ten digits.
 */
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class TablaRenglones
    {
        [JsonProperty("Antiguedad")]
        public decimal Antiguedad { get; set; }

        [JsonProperty("DiasVacaciones")]
        public decimal DiasVacaciones { get; set; }

        [JsonProperty("PorcentajePrima")]
        public decimal PorcentajePrima { get; set; }

        [JsonProperty("DiasAguinaldo")]
        public decimal DiasAguinaldo { get; set; }

        [JsonProperty("DiasAntiguedad")]
        public decimal DiasAntiguedad { get; set; }

        [JsonProperty("FactorIntegracion")]
        public decimal FactorIntegracion { get; set; }
    }
}
