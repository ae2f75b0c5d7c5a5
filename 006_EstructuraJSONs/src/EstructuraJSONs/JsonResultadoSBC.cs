/*
 * Holds the result and parameter shapes of the SBC calculation, each mapped to JSON keys by
 * Newtonsoft.Json attributes. JsonResultadoCalculoSBC is the outer envelope: a status code and
 * error text plus a list of JsonResultadoSBC, one per employee. Each JsonResultadoSBC nests a
 * JsonEmpleadoParteFija, with its JsonDetalleProporcion rows, and a JsonEmpleadoParteVariable.
 * Parametros, with its nested InfoBimestre, carries period and option settings. JSONMovimientosPDO
 * is the movement row held by Empleado.MovimientosPDO. The classes keep no state beyond their
 * properties and run no logic.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EstructuraJSONs
{
    public class JsonResultadoSBC
    {
        /// <summary>
        /// This is a long, while Empleado.IdEmpleado is an int. Every int value fits in a long, so
        /// copying an employee id into it never overflows.
        /// </summary>
        [JsonProperty("IdEmpleado")]
        public long IdEmpleado { get; set; }

        [JsonProperty("CodigoEmpleado")]
        public string CodigoEmpleado { get; set; }

        [JsonProperty("FechaAltaReingreso")]
        public string FechaAltaReingreso { get; set; }

        [JsonProperty("SBCActualTopado")]
        public decimal SBCActualTopado { get; set; }

        [JsonProperty("SBCNuevo")]
        public decimal SBCNuevo { get; set; }

        [JsonProperty("SBCTopadoNuevo")]
        public decimal SBCTopadoNuevo { get; set; }

        [JsonProperty("SBCTopado")]
        public bool SBCTopado { get; set; }

        /// <summary>
        /// Boolean is the same type as bool. The key AplicaModificacion also appears inside both
        /// nested part objects, which is allowed because each part is its own JSON object.
        /// </summary>
        [JsonProperty("AplicaModificacion")]
        public Boolean AplicaModificacion { get; set; }


        [JsonProperty("SueldoIntegradoTopado")]
        public decimal SueldoIntegradoTopado { get; set; }

        [JsonProperty("SueldoVariableTopado")]
        public decimal SueldoVariableTopado { get; set; }

        [JsonProperty("SBCParteFija")]
        public JsonEmpleadoParteFija SBCParteFija { get; set; }

        [JsonProperty("SBCParteVariable")]
        public JsonEmpleadoParteVariable SBCParteVariable { get; set; }
    }

    public class JsonEmpleadoParteFija
    {
        [JsonProperty("Antiguedad")]
        public decimal Antiguedad { get; set; }

        [JsonProperty("FechaAniversario")]
        public string FechaAniversario { get; set; }

        [JsonProperty("CambioAntiguedad")]
        public bool CambioAntiguedad { get; set; }

        [JsonProperty("DiasAguinaldo")]
        public decimal DiasAguinaldo { get; set; }

        [JsonProperty("DiasVacaciones")]
        public decimal DiasVacaciones { get; set; }

        [JsonProperty("PorcentajePrima")]
        public decimal PorcentajePrima { get; set; }

        [JsonProperty("FactorIntegracion")]
        public decimal FactorIntegracion { get; set; }

        [JsonProperty("Observaciones")]
        public string Observaciones { get; set; }

        [JsonProperty("SBCParteFijaNuevo")]
        public decimal SBCParteFijaNuevo { get; set; }

        [JsonProperty("SBCParteFijaTopadoNuevo")]
        public decimal SBCParteFijaTopadoNuevo { get; set; }

        [JsonProperty("SBCPartFijaModificado")]
        public bool SBCPartFijaModificado { get; set; }

        [JsonProperty("AplicaModificacion")]
        public bool AplicaModificacion { get; set; }

        [JsonProperty("Topado")]
        public bool Topado { get; set; }

        [JsonProperty("TopeUMAAniversario")]
        public decimal TopeUMAAniversario { get; set; }

        /// <summary>
        /// This is null when the JSON lacks the key, so code that iterates it must check for null
        /// first. An empty JSON array gives an empty list instead.
        /// </summary>
        [JsonProperty("DetalleProporcion")]
        public List<JsonDetalleProporcion> DetalleProporcion { get; set; }
    }


    public class JsonDetalleProporcion
    {
        [JsonProperty("FechaTablaPrestaciones")]
        public string FechaTablaPrestaciones { get; set; }

        [JsonProperty("DiasTrabajados")]
        public decimal DiasTrabajados { get; set; }

        [JsonProperty("DiasVacaciones")]
        public decimal DiasVacaciones { get; set; }

        [JsonProperty("PorcionDiasVacaciones")]
        public decimal PorcionDiasVacaciones { get; set; }

        [JsonProperty("PorcentajePrima")]
        public decimal PorcentajePrima { get; set; }

        [JsonProperty("DiasAguinaldo")]
        public decimal DiasAguinaldo { get; set; }

        [JsonProperty("PorcionDiasAguinaldo")]
        public decimal PorcionDiasAguinaldo { get; set; }

        [JsonProperty("Proporcion")]
        public decimal Proporcion { get; set; }
    }


    /// <summary>
    /// This row uses the key IdPeriodo with a capital P, while Empleado uses Idperiodo. Newtonsoft
    /// matches both case-insensitively on read, but each class writes its own spelling.
    /// </summary>
    public class JSONMovimientosPDO
    {
        [JsonProperty("IdTipoPeriodo")]
        public int IdTipoPeriodo { get; set; }

        [JsonProperty("IdPeriodo")]
        public int IdPeriodo { get; set; }

        [JsonProperty("IdConcepto")]
        public int IdConcepto { get; set; }

        [JsonProperty("Importe")]
        public decimal Importe { get; set; }
    }

    /// <summary>
    /// Keys in this class are lowerCamelCase, unlike the PascalCase keys elsewhere. A serialized
    /// Parametros therefore uses names such as descontarIncapacidades, while the C# properties stay
    /// PascalCase.
    /// </summary>
    public class Parametros
    {
        [JsonProperty("descontarIncapacidades")]
        public bool DescontarIncapacidades { get; set; }

        [JsonProperty("descontarAusencias")]
        public bool DescontarAusencias { get; set; }

        [JsonProperty("ejercicioVig")]
        public long EjercicioVig { get; set; }

        [JsonProperty("fechaAplicacion")]
        public string FechaAplicacion { get; set; }

        [JsonProperty("fechaFinPeriodoVig")]
        public string FechaFinPeriodoVig { get; set; }

        [JsonProperty("fechaInicioPeriodoVig")]
        public string FechaInicioPeriodoVig { get; set; }

        [JsonProperty("idPeriodoVig")]
        public long IdPeriodoVig { get; set; }

        [JsonProperty("idTipoPeriodo")]
        public long IdTipoPeriodo { get; set; }

        [JsonProperty("infoBimestre")]
        public InfoBimestre InfoBimestre { get; set; }

        [JsonProperty("mesPeriodoVig")]
        public long MesPeriodoVig { get; set; }

        [JsonProperty("numeroPeriodoVig")]
        public long NumeroPeriodoVig { get; set; }

        /// <summary>
        /// The property RespetarSbcInc maps to the key respetarSBCInc, and the written output uses
        /// the key's spelling.
        /// </summary>
        [JsonProperty("respetarSBCInc")]
        public bool RespetarSbcInc { get; set; }

        /// <summary>
        /// This is held as a long code, not an enum, so any integer in the JSON deserializes
        /// without validation.
        /// </summary>
        [JsonProperty("opcionDiasVacaciones")]
        public long OpcionDiasVacaciones { get; set; }

        [JsonProperty("procesoXAniversario")]
        public bool ProcesoXAniversario { get; set; }
    }

    public class InfoBimestre
    {
        [JsonProperty("fechaInicio")]
        public string FechaInicio { get; set; }

        [JsonProperty("fechaFin")]
        public string FechaFin { get; set; }

        /// <summary>
        /// The day count is carried as given, and nothing here checks that it matches the span
        /// between FechaInicio and FechaFin.
        /// </summary>
        [JsonProperty("dias")]
        public long Dias { get; set; }

        [JsonProperty("bimestreVig")]
        public long BimestreVig { get; set; }

        [JsonProperty("bimestreSeleccionado")]
        public long BimestreSeleccionado { get; set; }

        [JsonProperty("mesInicio")]
        public long MesInicio { get; set; }

        [JsonProperty("mesFin")]
        public long MesFin { get; set; }

        [JsonProperty("ejercicioSeleccionado")]
        public long EjercicioSeleccionado { get; set; }
    }

    /// <summary>
    /// Some C# names differ from their keys: AplicaModificaionSV reads and writes
    /// AplicaModificacion, and SVTopado reads and writes Topado. Code refers to the property names,
    /// while the JSON uses the keys.
    /// </summary>
    public class JsonEmpleadoParteVariable
    {
        [JsonProperty("AplicaModificacion")]
        public bool AplicaModificaionSV { get; set; }

        [JsonProperty("DiasIncapacidades")]
        public int DiasIncapacidades { get; set; }

        [JsonProperty("DiasAusencias")]
        public int DiasAusencias { get; set; }


        [JsonProperty("DiasBase")]
        public int DiasBase { get; set; }

        [JsonProperty("Observaciones")]
        public string Observaciones { get; set; }

        [JsonProperty("SBCPartVariableNuevo")]
        public decimal SBCPartVariableNuevo { get; set; }

        [JsonProperty("SBCPartVariableTopadoNuevo")]
        public decimal SBCPartVariableTopadoNuevo { get; set; }

        [JsonProperty("SBCPartVariableModificado")]
        public bool SBCPartVariableModificado { get; set; }


        [JsonProperty("Topado")]
        public bool SVTopado { get; set; }


        [JsonProperty("TotalPercVariable")]
        public decimal TotalPercVariable { get; set; }

    }


     /// <summary>
     /// EstatusGeneralCode and EstatusGeneralError travel beside the result list, so a reader can
     /// see the status even when ResultadoCalculoSBC is null or empty.
     /// </summary>
     public class JsonResultadoCalculoSBC 
     {
         [JsonProperty("EstatusGeneralCode")]
         public long EstatusGeneralCode {  get;  set; }

         [JsonProperty("EstatusGeneralError")]
         public String EstatusGeneralError { get; set; }

         /// <summary>
         /// This is a single decimal for the whole batch, unlike TopeUMAAniversario, which each
         /// fixed part carries for its own employee.
         /// </summary>
         [JsonProperty("Tope25UMASFechaAplica")]
         public decimal Tope25UMASFechaAplica { get; set; }

         /// <summary>
         /// This is null on a new instance, so code that adds results must create the list first.
         /// </summary>
         [JsonProperty("ResultadoCalculoSBC")]
         public List<JsonResultadoSBC> ResultadoCalculoSBC { get; set; }

     }
}
