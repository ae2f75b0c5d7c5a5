/*
 * Turns employee and general-parameter JSON into a per-employee SBC result. Process accepts both
 * files inside a Base64 zip, and Process2 accepts them as two raw strings. Both validate the
 * input, deserialize it into a ModSbcJson, optionally dump debug copies through
 * Tools.GeneraArchivo, and run GeneraJSONSBCCalculado. Errors are reported as a result with
 * EstatusGeneralCode 0 and a message; a completed calculation uses 1. For each employee, the
 * calculation tops the current salaries, gets the fixed and variable parts from PercepcionesFijas
 * and PercepcionesVariables, caps their sum at the 25-UMA limit, checks dates and records
 * unchanged-salary observations, in that order, because later steps read values the earlier ones
 * write.
 */
using ModSBC;
using ModSBC.Entidades;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using EstructuraJSONs;
using Newtonsoft.Json;

namespace nomSbcModule
{
    public class SBCModification
    {
        /// <summary>
        /// Procesa el archivo json obtenido de la comunicacion y genera el resultado del proceso de SBC
        /// </summary>
        /// <param name="inputB64"></param>
        /// <returns></returns>
        public string Process(String inputB64)
        {
            // Any exception from decoding, deserializing or calculating is caught below and turned
            // into an error result, so callers receive a result object in every case and no
            // exception.
            try
            {
                string msj = String.Empty;
                // ValidaInputB64 opens the zip and checks its two JSON entries before anything is
                // deserialized for use. A failure returns its message wrapped the same way as a
                // success.
                if (!Tools.ValidaInputB64(inputB64, out msj))
                {
                    return Tools.ConvierteObjToZipB64(new JsonResultadoCalculoSBC() { EstatusGeneralCode = 0, EstatusGeneralError = msj });
                }
                // The Base64 text is decoded and unzipped again here, because the validation step
                // does not hand back its archive.
                ModSbcJson jsonObj = ConvierteZipAObj(inputB64);
                // The debug dumps write files only when the marker file checked in
                // Tools.GeneraArchivo exists; otherwise they do nothing.
                Tools.GeneraArchivo(jsonObj.GeneralesModSbc, "jsonGeneralesModSBC.JSON");
                Tools.GeneraArchivo(jsonObj.EmpleadosSbc, "jsonEmpleadosModSBC.JSON");
                JsonResultadoCalculoSBC resCalculoSBC = GeneraJSONSBCCalculado(jsonObj.GeneralesModSbc, jsonObj.EmpleadosSbc);
                Tools.GeneraArchivo(resCalculoSBC, "jsonCalculoModSBC.JSON");
                return Tools.ConvierteObjToZipB64(resCalculoSBC);
            }
            catch (Exception ex)
            {
                // EstatusGeneralCode 0 marks the failure, and the exception message becomes the
                // only description the caller gets.
                return Tools.ConvierteObjToZipB64(new JsonResultadoCalculoSBC() { EstatusGeneralCode = 0, EstatusGeneralError = ex.Message });
            }
        }

        
        /// <summary>
        /// Procesa el archivo json obtenido de la comunicacion y genera el resultado del proceso de SBC
        /// </summary>
        /// <param name="aEmpleado"></param>
        /// <param name="aGeneral"></param>
        /// <returns></returns>
        public string Process2(String aEmpleado, String aGeneral)
        {
            // Same pipeline as Process, but the input is two plain JSON strings and the output is
            // plain JSON with no zip or Base64.
            String msj = String.Empty;
            try
            {
                // The lowercase names matter: IsValidJson runs the general-parameter checks only
                // for exactly "generales.json" and treats any other name as the employee file.
                // Generales is validated first, so its message wins when both are bad.
                if (!Tools.IsValidJson(aGeneral, "generales.json", out msj))
                {
                    return JsonConvert.SerializeObject(new JsonResultadoCalculoSBC() { EstatusGeneralCode = 0, EstatusGeneralError = msj });
                }
                if (!Tools.IsValidJson(aEmpleado, "empleados.json", out msj))
                {
                    return JsonConvert.SerializeObject(new JsonResultadoCalculoSBC() { EstatusGeneralCode = 0, EstatusGeneralError = msj });
                }
                ModSbcJson jsonObj = new ModSbcJson();
                try
                {
                    jsonObj.GeneralesModSbc = JsonConvert.DeserializeObject<JsonGeneralesModSbc>(aGeneral);
                }
                catch
                {
                    jsonObj.GeneralesModSbc = JsonConvert.DeserializeObject<JsonGeneralesModSbc>(aGeneral);
                }
                // Employees are deserialized only once here, after IsValidJson has already
                // deserialized and checked them.
                jsonObj.EmpleadosSbc = JsonConvert.DeserializeObject<JsonEmpleadosMsbc>(aEmpleado);
                Tools.GeneraArchivo(jsonObj.GeneralesModSbc, "jsonGeneralesModSBC.JSON");
                Tools.GeneraArchivo(jsonObj.EmpleadosSbc, "jsonEmpleadosModSBC.JSON");
                JsonResultadoCalculoSBC resCalculoSBC = GeneraJSONSBCCalculado(jsonObj.GeneralesModSbc, jsonObj.EmpleadosSbc);
                Tools.GeneraArchivo(resCalculoSBC, "jsonCalculoModSBC.JSON");
                return JsonConvert.SerializeObject(resCalculoSBC);
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new JsonResultadoCalculoSBC() { EstatusGeneralCode = 0, EstatusGeneralError = ex.Message });
            }
        }




        /// <summary>
        /// Reads each zip entry as UTF-8 text and deserializes it by exact, case-sensitive entry
        /// name. Entries with other names are skipped. If a file is missing, the matching property
        /// stays null, and if a name appears twice, the later entry wins.
        /// </summary>
        private ModSbcJson ConvierteZipAObj(String ib64)
        {
            ZipArchive zipFile = Tools.ConvierteBase64ArchivoZip(ib64);
            string json;
            ModSbcJson jsonObj = new ModSbcJson();
            foreach (ZipArchiveEntry entry in zipFile.Entries)
            {
                // Each entry's stream is read to the end before the name is checked, so skipped
                // entries are still read.
                json = new string(new StreamReader(entry.Open(), Encoding.UTF8).ReadToEnd().ToArray());
                switch (entry.Name)
                {
                    case "Generales.json":
                        try
                        {
                            jsonObj.GeneralesModSbc = JsonConvert.DeserializeObject<JsonGeneralesModSbc>(json);
                        }
                        catch
                        {
                            jsonObj.GeneralesModSbc = JsonConvert.DeserializeObject<JsonGeneralesModSbc>(json);
                        }
                        break;
                    case "Empleados.json":
                        try
                        {
                            jsonObj.EmpleadosSbc = JsonConvert.DeserializeObject<JsonEmpleadosMsbc>(json);
                        }
                        catch
                        {
                            jsonObj.EmpleadosSbc = JsonConvert.DeserializeObject<JsonEmpleadosMsbc>(json);
                        }
                        break;
                    default:
                        break;
                }
                
            }

            return jsonObj;
        }

        /// <summary>
        /// Builds the whole result. Bimester dates, the 25-UMA cap at the application date and the
        /// bimester status are computed once, then each employee is run through the per-employee
        /// steps in order. The employee objects in the input are changed in place, because their
        /// salaries are rounded.
        /// </summary>
        private JsonResultadoCalculoSBC GeneraJSONSBCCalculado(JsonGeneralesModSbc jsonGeneralesModSbc, JsonEmpleadosMsbc jsonEmpleadosMsbc)
        {
            Decimal topeUMA;
            int estatusBimestre;
            // The bimester dates are parsed day before month, formatted as dd/MM/yyyy and parsed
            // again day before month, which drops the time part.
            DateTime fechaInicioBimestre1 = Convert.ToDateTime(Convert.ToDateTime(jsonGeneralesModSbc.Generales.Parametros.InfoBimestre.FechaInicio, CultureInfo.GetCultureInfo("es-MX")).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), CultureInfo.GetCultureInfo("es-MX"));
            DateTime fechaFinBimestre1 = Convert.ToDateTime(Convert.ToDateTime(jsonGeneralesModSbc.Generales.Parametros.InfoBimestre.FechaFin, CultureInfo.GetCultureInfo("es-MX")).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), CultureInfo.GetCultureInfo("es-MX"));
            JsonResultadoCalculoSBC jsonResultadoCalculoSBC = new JsonResultadoCalculoSBC();
            jsonResultadoCalculoSBC.EstatusGeneralCode = 1;
            jsonResultadoCalculoSBC.EstatusGeneralError = "";
            // This single cap, taken at FechaAplicacion, is passed to both part calculations and
            // is also used for the final cap on the new SBC. The current salaries are capped
            // separately, using their own dates.
            topeUMA = Tools.CalculaTopeUMAS(jsonGeneralesModSbc, jsonGeneralesModSbc.Generales.Parametros.FechaAplicacion);
            jsonResultadoCalculoSBC.Tope25UMASFechaAplica = topeUMA;
            // The status, one of 0, 1 or -1, is passed only to the variable-part calculation.
            estatusBimestre = CalculaEstatusBimestre(jsonGeneralesModSbc);
            List<JsonResultadoSBC> listJsonResultadoSbc = new List<JsonResultadoSBC>();
            // Empleados must be non-null. An empty array gives an empty result list with
            // EstatusGeneralCode 1.
            for (int i = 0; i < jsonEmpleadosMsbc.Empleados.Length; i++)
            {
                // AwayFromZero rounding turns 0.125 into 0.13 where banker's rounding would give
                // 0.12. Every later comparison uses these two-decimal values.
                jsonEmpleadosMsbc.Empleados[i].SueldoIntegrado = Decimal.Round(jsonEmpleadosMsbc.Empleados[i].SueldoIntegrado, 2, MidpointRounding.AwayFromZero);
                jsonEmpleadosMsbc.Empleados[i].SueldoVariable = Decimal.Round(jsonEmpleadosMsbc.Empleados[i].SueldoVariable, 2, MidpointRounding.AwayFromZero);

                JsonResultadoSBC jsonEmpleadoSBC = new JsonResultadoSBC();


                jsonEmpleadoSBC.IdEmpleado = jsonEmpleadosMsbc.Empleados[i].IdEmpleado;
                jsonEmpleadoSBC.CodigoEmpleado = jsonEmpleadosMsbc.Empleados[i].CodigoEmpleado;
                // The alta or reingreso date is chosen once and passed to both part calculations.
                jsonEmpleadoSBC.FechaAltaReingreso = CalculaFechaAltaReingreso(jsonEmpleadosMsbc.Empleados[i]);
                jsonEmpleadosMsbc.Empleados[i].SueldoIntegrado = Decimal.Round(jsonEmpleadosMsbc.Empleados[i].SueldoIntegrado, 2, MidpointRounding.AwayFromZero);
                jsonEmpleadosMsbc.Empleados[i].SueldoVariable = Decimal.Round(jsonEmpleadosMsbc.Empleados[i].SueldoVariable, 2, MidpointRounding.AwayFromZero);


                // TopaSueldosActuales has to run before CalculaObservacionesXCambioEnSBC, which
                // compares the topped current salaries it stores against the new topped parts.
                TopaSueldosActuales(jsonEmpleadoSBC, jsonEmpleadosMsbc.Empleados[i], jsonGeneralesModSbc);

                // The start of the current period is parsed with Convert.ToDateTime day before
                // month, not with the dd/MM/yyyy ParseExact used elsewhere.
                jsonEmpleadoSBC.SBCParteFija = PercepcionesFijas.CalculaSBCParteFija(jsonGeneralesModSbc, jsonEmpleadosMsbc.Empleados[i], topeUMA, fechaInicioBimestre1, fechaFinBimestre1, Convert.ToDateTime(jsonGeneralesModSbc.Generales.Parametros.FechaInicioPeriodoVig, CultureInfo.GetCultureInfo("es-MX")), jsonGeneralesModSbc.Generales.Parametros.RespetarSbcInc, jsonEmpleadoSBC.FechaAltaReingreso);

                jsonEmpleadoSBC.SBCParteVariable = PercepcionesVariables.CalculaSBCParteVariable(jsonEmpleadosMsbc.Empleados[i], jsonGeneralesModSbc.Generales.Parametros, topeUMA, estatusBimestre, jsonEmpleadoSBC.FechaAltaReingreso);

                // The current SBC is capped at the 25-UMA limit of its own salary date, not at the
                // application-date cap used for the new SBC.
                jsonEmpleadoSBC.SBCActualTopado = CalculaSBCActualTopado(jsonEmpleadosMsbc.Empleados[i], jsonGeneralesModSbc);

                // SBCNuevo keeps the uncapped sum, and SBCTopadoNuevo is replaced by the cap when
                // the sum exceeds it. Example: fixed 2000 plus variable 700 with a cap of 2593.50
                // gives SBCNuevo 2700, SBCTopadoNuevo 2593.50 and SBCTopado true.
                jsonEmpleadoSBC.SBCNuevo = jsonEmpleadoSBC.SBCParteFija.SBCParteFijaNuevo + jsonEmpleadoSBC.SBCParteVariable.SBCPartVariableNuevo;
                jsonEmpleadoSBC.SBCTopadoNuevo = jsonEmpleadoSBC.SBCParteFija.SBCParteFijaNuevo + jsonEmpleadoSBC.SBCParteVariable.SBCPartVariableNuevo;
                jsonEmpleadoSBC.SBCTopado = false;
                if (jsonEmpleadoSBC.SBCParteFija.SBCParteFijaNuevo + jsonEmpleadoSBC.SBCParteVariable.SBCPartVariableNuevo > topeUMA)
                {
                    jsonEmpleadoSBC.SBCTopadoNuevo = topeUMA;
                    jsonEmpleadoSBC.SBCTopado = true;
                }

                // This only adds observations to the fixed and variable parts, so it runs after
                // both parts exist. It does not change the amounts or the AplicaModificacion
                // flags.
                ValidaFechaAplicacion(jsonEmpleadosMsbc.Empleados[i], jsonEmpleadoSBC, jsonGeneralesModSbc.Generales.Parametros.FechaAplicacion, jsonGeneralesModSbc.Generales.Parametros.ProcesoXAniversario);

                CalculaObservacionesXCambioEnSBC(jsonEmpleadosMsbc.Empleados[i], jsonEmpleadoSBC);

                // The employee counts as modified when either part reports that its modification
                // applies.
                jsonEmpleadoSBC.AplicaModificacion = (jsonEmpleadoSBC.SBCParteFija.AplicaModificacion || jsonEmpleadoSBC.SBCParteVariable.AplicaModificaionSV);

                listJsonResultadoSbc.Add(jsonEmpleadoSBC);

            }
            jsonResultadoCalculoSBC.ResultadoCalculoSBC = listJsonResultadoSbc;
            return jsonResultadoCalculoSBC;
        }
        
        /// <summary>
        /// Caps each current salary that the employee's base code uses at the 25-UMA limit in
        /// effect on that salary's own date. "F" tops only the integrated salary, "V" only the
        /// variable one, and "M" tops both. Any other code leaves both topped values at 0. Example:
        /// an integrated salary of 3000 with a cap of 2593.50 is stored as 2593.50.
        /// </summary>
        private void TopaSueldosActuales(JsonResultadoSBC jsonEmpleadoSBC, Empleado aEmpleado, JsonGeneralesModSbc jsonGeneralesModSbc)
        {
            try
            {
                // These are reset first, so a salary the base code does not use reads as 0 in
                // later comparisons.
                jsonEmpleadoSBC.SueldoIntegradoTopado = 0;
                jsonEmpleadoSBC.SueldoVariableTopado = 0;

                Decimal topeUMA;
                Decimal SueldoTopado;
                if (aEmpleado.BaseCotizacionImss == "F" || aEmpleado.BaseCotizacionImss == "M")
                {
                    topeUMA = Tools.CalculaTopeUMAS(jsonGeneralesModSbc, aEmpleado.FechaSueldoIntegrado);
                    SueldoTopado = aEmpleado.SueldoIntegrado;
                    if (SueldoTopado > topeUMA)
                        SueldoTopado = topeUMA;
                    jsonEmpleadoSBC.SueldoIntegradoTopado = Decimal.Round(SueldoTopado, 2, MidpointRounding.AwayFromZero);
                }
                if (aEmpleado.BaseCotizacionImss == "V" || aEmpleado.BaseCotizacionImss == "M")
                {
                    topeUMA = Tools.CalculaTopeUMAS(jsonGeneralesModSbc, aEmpleado.FechaSueldoVariable);
                    SueldoTopado = aEmpleado.SueldoVariable;
                    if (SueldoTopado > topeUMA)
                        SueldoTopado = topeUMA;
                    jsonEmpleadoSBC.SueldoVariableTopado = Decimal.Round(SueldoTopado, 2, MidpointRounding.AwayFromZero);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Compares each topped current salary with the matching new topped part. An equal value
        /// gets a "no changes" observation, and a different value sets that part's Modificado flag.
        /// Both flags are reset first, so a part the base code does not use stays unmodified.
        /// </summary>
        private static void CalculaObservacionesXCambioEnSBC(Empleado aEmpleado, JsonResultadoSBC jsonEmpleadoSBC)
        {
            jsonEmpleadoSBC.SBCParteVariable.SBCPartVariableModificado = false;
            jsonEmpleadoSBC.SBCParteFija.SBCPartFijaModificado = false;
            if (aEmpleado.BaseCotizacionImss == "F" || aEmpleado.BaseCotizacionImss == "M")
            {
                if (jsonEmpleadoSBC.SueldoIntegradoTopado == jsonEmpleadoSBC.SBCParteFija.SBCParteFijaTopadoNuevo)
                {
                    PercepcionesFijas.AgregaObservacion(jsonEmpleadoSBC.SBCParteFija, "El nuevo Salario Diario Integrado calculado no tiene cambios.", true);
                }
                else
                    jsonEmpleadoSBC.SBCParteFija.SBCPartFijaModificado = true;
            }
            if (aEmpleado.BaseCotizacionImss == "V" || aEmpleado.BaseCotizacionImss == "M")
            {
                if (jsonEmpleadoSBC.SueldoVariableTopado == jsonEmpleadoSBC.SBCParteVariable.SBCPartVariableTopadoNuevo)
                    PercepcionesVariables.AgregaObservacion(jsonEmpleadoSBC.SBCParteVariable, "El nuevo Salario Variable calculado no tiene cambios.", true);
                else
                    jsonEmpleadoSBC.SBCParteVariable.SBCPartVariableModificado = true;
            }
        } // CalculaObservacionesXCambioEnSBC

        /// <summary>
        /// Adds an observation when the application date is not later than the last salary date of
        /// a part the employee uses. Dates are parsed as dd/MM/yyyy. An unparseable application
        /// date becomes DateTime.MaxValue, so the date checks never flag it. An unparseable
        /// last-salary date becomes DateTime.MinValue, which also never flags. A null string makes
        /// ParseExact throw ArgumentNullException, which is not caught here and reaches the
        /// caller's catch.
        /// </summary>
        private void ValidaFechaAplicacion(Empleado empleado, JsonResultadoSBC jsonEmpleadoSBC, string fechaAplicacion, bool procesoAniversario)
        {
            DateTime fechaUltSdi = DateTime.MinValue;
            DateTime fechaUltVariable = DateTime.MinValue;
            DateTime fechaAniversario = DateTime.MinValue;
            DateTime fechaAplica;

            // In anniversary mode, the fixed part's FechaAniversario is also parsed. It stays at
            // DateTime.MinValue if parsing fails, which turns off the extra anniversary condition
            // below.
            if (procesoAniversario)//Si el proceso es por aniversario
            {
                try
                {
                    fechaAniversario = DateTime.ParseExact(jsonEmpleadoSBC.SBCParteFija.FechaAniversario, "dd/MM/yyyy", null);
                }
                catch (FormatException)
                {
                    PercepcionesFijas.AgregaObservacion(jsonEmpleadoSBC.SBCParteFija, "Formato de fecha de aplicacion incorrecto.", false);
                    fechaAplica = DateTime.MaxValue;
                }
                try
                {
                    fechaAplica = DateTime.ParseExact(fechaAplicacion, "dd/MM/yyyy", null);
                }
                catch (FormatException)
                {
                    PercepcionesVariables.AgregaObservacion(jsonEmpleadoSBC.SBCParteVariable, "Formato de fecha de aplicacion incorrecto.", false);
                    fechaAplica = DateTime.MaxValue;
                }
            }
            else
            {
                try
                {
                    fechaAplica = DateTime.ParseExact(fechaAplicacion, "dd/MM/yyyy", null);
                }
                catch (FormatException)
                {
                    PercepcionesFijas.AgregaObservacion(jsonEmpleadoSBC.SBCParteFija, "Formato de fecha de aplicacion incorrecto.", false);
                    fechaAplica = DateTime.MaxValue;
                }
            }

            if (empleado.BaseCotizacionImss == "F" || empleado.BaseCotizacionImss == "M")
            {
                try
                {
                    fechaUltSdi = DateTime.ParseExact(empleado.FechaSueldoIntegrado, "dd/MM/yyyy", null);
                }
                catch (FormatException)
                {
                    fechaUltSdi = DateTime.MinValue;
                }
            }
            if (empleado.BaseCotizacionImss == "V" || empleado.BaseCotizacionImss == "M")
            {
                try
                {
                    fechaUltVariable = DateTime.ParseExact(empleado.FechaSueldoVariable, "dd/MM/yyyy", null);
                }
                catch (FormatException)
                {
                    fechaUltVariable = DateTime.MinValue;
                }
            }
            if (empleado.BaseCotizacionImss == "V" || empleado.BaseCotizacionImss == "M")
            {
                // The comparison uses <=, so an application date equal to the last variable-salary
                // date is flagged as well: 01/03/2024 against 01/03/2024 adds the observation.
                if (fechaAplica <= fechaUltVariable)
                    PercepcionesVariables.AgregaObservacion(jsonEmpleadoSBC.SBCParteVariable, "La fecha de aplicación debe ser posterior al último salario variable del empleado.", false);
            }
            if (empleado.BaseCotizacionImss == "F" || empleado.BaseCotizacionImss == "M")
            {
                // In anniversary mode, a valid anniversary date on or before the last SDI date is
                // flagged too, even when the application date itself is later.
                if (fechaAplica <= fechaUltSdi || (fechaAniversario > DateTime.MinValue && fechaAniversario <= fechaUltSdi))
                {
                    PercepcionesFijas.AgregaObservacion(jsonEmpleadoSBC.SBCParteFija, "La fecha de aplicación debe ser posterior al último SDI del empleado.", false);
                }
            }
        } // ValidaFechaAplicacion

        /// <summary>
        /// Returns 0 when the selected bimester differs from the current one, 1 when they match and
        /// the current period ends on the bimester's end date, and -1 otherwise.
        /// </summary>
        private static int CalculaEstatusBimestre(JsonGeneralesModSbc jsonGeneralesModSbc)
        {
            if (jsonGeneralesModSbc.Generales.Parametros.InfoBimestre.BimestreVig != jsonGeneralesModSbc.Generales.Parametros.InfoBimestre.BimestreSeleccionado)
                return 0; // los bimestres no son los mismos
            else if (EsPeriodoVigFinBimestre(jsonGeneralesModSbc))
                return 1; // la fecha de fin del periodo de vigencia (vigencia móvil) es también la fecha de fin del bimestre
            else
                return -1;
        } // CalculaEstatusBimestre

        // Determina si la fecha de vigencia móvil es fín de bimestre
        private static bool EsPeriodoVigFinBimestre(JsonGeneralesModSbc jsonGeneralesModSbc)
        {
            // The dates are compared as raw strings, so "1/03/2024" and "01/03/2024" count as
            // different dates.
            if (jsonGeneralesModSbc.Generales.Parametros.FechaFinPeriodoVig == jsonGeneralesModSbc.Generales.Parametros.InfoBimestre.FechaFin)
                return true;
            else
                return false;
        } // EsPeriodoVigFinBimestre

        // Calcula el SBC actual topado
        private static decimal CalculaSBCActualTopado(Empleado aEmpleado, JsonGeneralesModSbc jsonGeneralesModSbc)
        {
            // Picks the current SBC by base code: "F" uses the integrated salary, "V" uses the
            // variable salary, and any other code, including "M", uses their sum dated by the
            // later of the two salary dates. The value is then capped at the 25-UMA limit in
            // effect on that date. Example: "M" with 1800 dated 01/01/2024 and 900 dated
            // 01/03/2024 gives 2700, capped by the limit for 01/03/2024.
            decimal SBCTopado;
            SBCTopado = 0;
            try
            {
                string fecha;
                if (aEmpleado.BaseCotizacionImss == "F")
                {
                    SBCTopado = aEmpleado.SueldoIntegrado;
                    fecha = aEmpleado.FechaSueldoIntegrado;
                }
                else if (aEmpleado.BaseCotizacionImss == "V")
                {
                    SBCTopado = aEmpleado.SueldoVariable;
                    fecha = aEmpleado.FechaSueldoVariable;
                }
                else
                {
                    SBCTopado = aEmpleado.SueldoIntegrado + aEmpleado.SueldoVariable;
                    // The two dates are compared in es-MX form, day before month. When they are
                    // equal, the variable date is chosen, which gives the same date string anyway.
                    fecha = Convert.ToDateTime(aEmpleado.FechaSueldoIntegrado, CultureInfo.GetCultureInfo("es-MX")) > Convert.ToDateTime(aEmpleado.FechaSueldoVariable, CultureInfo.GetCultureInfo("es-MX")) ? aEmpleado.FechaSueldoIntegrado : aEmpleado.FechaSueldoVariable;
                }

                var topeUMA = Tools.CalculaTopeUMAS(jsonGeneralesModSbc, fecha);
                if (SBCTopado > topeUMA)
                    SBCTopado = topeUMA;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return SBCTopado;
        } //CalculaSBCActualTopado

        /// <summary>
        /// Re-entries ("R") use the re-entry date and every other state uses the hire date. The
        /// string is returned unparsed.
        /// </summary>
        private static string CalculaFechaAltaReingreso(Empleado aEmpleado)
        {
            if (aEmpleado.EstadoEmpleado == "R")
                return aEmpleado.Fechareingreso;
            else
                return aEmpleado.Fechaalta;
        } // CalculaFechaAltaReingreso



    }
}
