/*
 * Describes one payroll period read from JSON: its ids, year, month and number, plus two int Imss
 * bimester fields. It also holds start and end dates as unparsed strings and an int day count that
 * nothing here ties to those dates.
 */
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class Periodo
    {
        [JsonProperty("IdPeriodo")]
        public int IdPeriodo { get; set; }

        [JsonProperty("IdTipoPeriodo")]
        public int IdTipoPeriodo { get; set; }

        [JsonProperty("Ejercicio")]
        public int Ejercicio { get; set; }

        [JsonProperty("Mes")]
        public int Mes { get; set; }

        [JsonProperty("NumeroPeriodo")]
        public int NumeroPeriodo { get; set; }

        [JsonProperty("CInicioBimestreImss")]
        public int CInicioBimestreImss { get; set; }

        [JsonProperty("CFinBimestreImss")]
        public int CFinBimestreImss { get; set; }

        [JsonProperty("FechaFin")]
        public string FechaFin { get; set; }

        [JsonProperty("FechaInicio")]
        public string FechaInicio { get; set; }

        [JsonProperty("NDiasPeriodo")]
        public int NDiasPeriodo { get; set; }
    }
}
