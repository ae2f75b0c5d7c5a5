/*
 * Newtonsoft.Json models for the general-parameter input. The root holds Generales, which carries
 * an array of tables and a Parametros block. Each table groups UMA rows and benefit (Prestaciones)
 * tables, and each benefit table holds dated rows. ConceptosImss models typed, numbered concept
 * rows.
 */
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class JsonGeneralesModSbc
    {
        [JsonProperty("Generales")]
        public Generales Generales { get; set; }
    }

    public class Generales
    {
        [JsonProperty("Tablas")]
        public GeneralesTabla[] Tablas { get; set; }

        [JsonProperty("Parametros")]
        public Parametros Parametros { get; set; }
    }

    public class GeneralesTabla
    {
        /// <summary>
        /// Tools.CalculaTopeUMAS walks every UMA entry of every table when it looks for the value
        /// in effect on a date.
        /// </summary>
        [JsonProperty("UMA")]
        public UMA[] UMA { get; set; }
        [JsonProperty("Prestaciones")]
        public Prestaciones[] Prestaciones { get; set; }
    }

    public class ConceptosImss
    {
        [JsonProperty("Renglones")]
        public ConceptosImssRenglones[] Renglones { get; set; }
    }
    public class ConceptosImssRenglones
    {
        [JsonProperty("Tipo")]
        public string Tipo { get; set; }

        [JsonProperty("Numero")]
        public int Numero { get; set; }

        [JsonProperty("Concepto")]
        public string Concepto { get; set; }
    }
    public class Prestaciones
    {
        [JsonProperty("Descripcion")]
        public string Descripcion { get; set; }

        [JsonProperty("Tablas")]
        public PrestacionesTabla[] Tablas { get; set; }
    }

    public class PrestacionesTabla
    {
        [JsonProperty("IdTablaPrestacion")]
        public string IdTablaPrestacion { get; set; }

        [JsonProperty("Descripcion")]
        public string Descripcion { get; set; }

        /// <summary>
        /// The validity date stays a raw string and is not parsed or checked here.
        /// </summary>
        [JsonProperty("Fechavigencia")]
        public string Fechavigencia { get; set; }

        [JsonProperty("Renglones")]
        public TablaRenglones[] Renglones { get; set; }
    }
}
