/*
 * Holds one benefit row of decimal values, an Observaciones string and a validity date string. It
 * has no JsonProperty attributes, so it serializes under its property names.
 */
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class Prestacion
    {
        
        public decimal DiasVacaciones { get; set; }

        public decimal PorcentajePrima { get; set; }

        public decimal DiasAguinaldo { get; set; }

        public decimal FactorIntegracion { get; set; }

        public string Observaciones { get; set; }

        public string FechaVigencia { get; set; }
    }
}
