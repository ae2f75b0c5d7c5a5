/*
 * Describes the employee batch read from JSON with Newtonsoft.Json. The root object's Empleados
 * array holds one Empleado per worker. Each Empleado keeps its dates as strings, its ids and
 * salaries as numbers, and its own array of JSONMovimientosPDO movements. Each JsonProperty fixes
 * the key used when reading and writing. A key missing from the input leaves its property at the
 * type default: null, 0 or false.
 */
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class JsonEmpleadosMsbc
    {
        /// <summary>
        /// This is null, not an empty array, when the input has no Empleados key.
        /// </summary>
        [JsonProperty("Empleados")]
        public Empleado[] Empleados { get; set; }
    }

    public class Empleado
    {
         [JsonProperty("BaseCotizacionImss")]
         public string BaseCotizacionImss { get; set; }

         [JsonProperty("CodigoEmpleado")]
         public string CodigoEmpleado { get; set; }

         [JsonProperty("EstadoEmpleado")]
         public string EstadoEmpleado { get; set; }

         /// <summary>
         /// The date stays a raw string, and no format is checked during deserialization, so any
         /// text in the JSON is accepted here.
         /// </summary>
         [JsonProperty("Fechaalta")]
         public string Fechaalta { get; set; }

         [JsonProperty("Fechabaja")]
         public string Fechabaja { get; set; }

         [JsonProperty("Fechacorte")]
         public string Fechacorte { get; set; }

         [JsonProperty("FechaNacimiento")]
         public string FechaNacimiento { get; set; }

         [JsonProperty("Fechareingreso")]
         public string Fechareingreso { get; set; }

         [JsonProperty("FechaSueldoDiario")]
         public string FechaSueldoDiario { get; set; }

         [JsonProperty("FechaSueldoIntegrado")]
         public string FechaSueldoIntegrado { get; set; }

         [JsonProperty("FechaSueldoVariable")]
         public string FechaSueldoVariable { get; set; }

         [JsonProperty("IdEmpleado")]
         public int IdEmpleado { get; set; }

         [JsonProperty("Idperiodo")]
         public int Idperiodo { get; set; }

         [JsonProperty("IdPrestacion")]
         public int IdPrestacion { get; set; }

         [JsonProperty("IdTipoPeriodo")]
         public int IdTipoPeriodo { get; set; }

         [JsonProperty("MovimientosPDO")]
         public JSONMovimientosPDO[] MovimientosPDO { get; set; }

         [JsonProperty("Prestacion")]
         public string Prestacion { get; set; }

         /// <summary>
         /// Salaries use decimal, which keeps base-ten amounts such as 123.45 exact instead of
         /// approximating them as a double would.
         /// </summary>
         [JsonProperty("Sueldodiario")]
         public decimal Sueldodiario { get; set; }

         [JsonProperty("SueldoIntegrado")]
         public decimal  SueldoIntegrado { get; set; }

         [JsonProperty("SueldoVariable")]
         public decimal SueldoVariable { get; set; }

         [JsonProperty("DiasIncapacidades")]
         public int DiasIncapacidades { get; set; }

         [JsonProperty("DiasAusencias")]
         public int DiasAusencias { get; set; }

         [JsonProperty("Incapacitado")]
         public bool Incapacitado { get; set; }

    }  
}
