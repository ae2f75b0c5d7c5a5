/*
 * Computes the fixed and variable parts of an employee's SBC from deserialized JSON parameters.
 * PercepcionesFijas derives fractional seniority from the hire or rehire date and looks up the
 * matching benefit-table row, optionally prorating across table versions that take effect within
 * the anniversary year. It turns that row into an integration factor, multiplies it by the daily
 * wage and caps the result at the UMA cap. PercepcionesVariables sums the employee's variable-pay
 * movements, divides the total by the bimester's base days and caps the quotient. Both classes
 * record problems as appended observation text, and several of these observations also clear the
 * result's apply-modification flag. The static gProcesoAniversario flag is written by
 * CalculaSBCParteFija and read by fObtieneAntiguedad, which couples those calls.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO.Compression;
using EstructuraJSONs;
using System.Globalization;

namespace nomSbcModule
{
    public static class PercepcionesFijas
    {
        /// <summary>
        /// Static and shared by every caller. CalculaSBCParteFija overwrites it from
        /// Parametros.ProcesoXAniversario at the start of each run, and fObtieneAntiguedad reads
        /// it, so a direct call to fObtieneAntiguedad uses whatever value the last run left behind.
        /// </summary>
        internal static bool gProcesoAniversario = false;
        private const string MSG_EMP_REING_FUTURO = @"Empleado con fecha de reingreso posterior a la fecha de aplicación.";
        private const string MSG_EMP_ALTA_FUTURA = @"Empleado con fecha de alta posterior a la fecha de aplicación.";
        private const string MSG_EMP_RESPETAR_INCAP = "Se respetará el SBC actual del empleado al estar incapacitado.";
        /// <summary>
        /// Format string; {0} receives the Antiguedad of the last table row when fObtienePrestacion
        /// falls back to that row.
        /// </summary>
        private const string MSG_EMP_MAX_ANTIGUEDAD = @"Se está utilizando el renglón máximo de {0} años para el cálculo de prestaciones sin embargo el empleado tiene más antigüedad.";

        /// <summary>
        /// Builds the fixed-part result in stages: seniority, the most recent anniversary, the
        /// benefit figures (prorated or from a single row), the integration factor, the SBC and its
        /// cap, then the seniority-change and incapacity flags. In anniversary mode it also
        /// replaces aTopeUMAs with a cap computed at the anniversary date. Any exception thrown
        /// along the way, including a date string that fails to parse, is swallowed and a new
        /// JsonEmpleadoParteFija is returned in place of the partial result.
        /// </summary>
        internal static JsonEmpleadoParteFija CalculaSBCParteFija(JsonGeneralesModSbc aJsonGeneralesModSbc, Empleado aEmpleado, decimal aTopeUMAs, DateTime aFechaIniPeriodo, DateTime aFechaFinPeriodo, DateTime aFechaIniPeriodoVig, bool aRespetarSBCInc, string aFechaReingreso)
        {
            try
            {
                JsonEmpleadoParteFija jsonEmpleadoParteFija = new JsonEmpleadoParteFija();
                Prestacion prestacion = new Prestacion();
                // Fixed 365-day divisor for aguinaldo and for the fallback integration factor;
                // vacation proportions instead divide by fObtieneDiasAnio, which can return 366.
                const Decimal NumeroDias = 365;
                Decimal lcAntiguedad = 0,
                        ldSumaTotalCalculoParteFija = 0;
                Int32 llEjercicioVigente,
                        llGetDiasAnioProm = 0;
                DateTime ldtFechaAplicacion,
                    ldtFechaIngreso,
                    ldtFechaEntradaEnVigor,
                    ldtFechaAniversarioMasReciente,
                    ldtFechaAniversarioSiguiente,
                    ldtFAnivAux;
                // Collects one detail row per prorated segment, or a single row in the other
                // branches.
                List<JsonDetalleProporcion> lJsonDetalleProporciones = new List<JsonDetalleProporcion>();
                JsonEmpleadoParteFija jsonEmpleadoParteFijaProporciones;

                jsonEmpleadoParteFija.Observaciones = "";
                jsonEmpleadoParteFija.AplicaModificacion = true;

                // Must be set before fObtieneAntiguedad is called below, because that method reads
                // it.
                gProcesoAniversario = aJsonGeneralesModSbc.Generales.Parametros.ProcesoXAniversario;
                llEjercicioVigente = (int)aJsonGeneralesModSbc.Generales.Parametros.InfoBimestre.EjercicioSeleccionado;
                // A value of 1 selects the prorating loop below; any other value uses a single
                // table lookup at the application date.
                llGetDiasAnioProm = (int)aJsonGeneralesModSbc.Generales.Parametros.OpcionDiasVacaciones;

                // Round-trips through a dd/MM/yyyy string to drop the time part; both parses read
                // day before month.
                ldtFechaAplicacion = Convert.ToDateTime(Convert.ToDateTime(aJsonGeneralesModSbc.Generales.Parametros.FechaAplicacion, CultureInfo.GetCultureInfo("es-MX")).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), CultureInfo.GetCultureInfo("es-MX"));
                // Status "A" takes Fechaalta and every other status takes Fechareingreso; both are
                // parsed with the es-MX culture, so the day comes before the month.
                ldtFechaIngreso = aEmpleado.EstadoEmpleado == "A" ? Convert.ToDateTime(aEmpleado.Fechaalta, CultureInfo.GetCultureInfo("es-MX")) : Convert.ToDateTime(aEmpleado.Fechareingreso, CultureInfo.GetCultureInfo("es-MX"));
                ldtFechaEntradaEnVigor = Convert.ToDateTime(Convert.ToDateTime(aJsonGeneralesModSbc.Generales.Parametros.InfoBimestre.FechaInicio, CultureInfo.GetCultureInfo("es-MX")).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), CultureInfo.GetCultureInfo("es-MX"));
                // End date for the seniority calculation when running by anniversary; otherwise
                // the application date is used.
                ldtFAnivAux = Convert.ToDateTime(Convert.ToDateTime(aJsonGeneralesModSbc.Generales.Parametros.FechaFinPeriodoVig, CultureInfo.GetCultureInfo("es-MX")).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), CultureInfo.GetCultureInfo("es-MX"));

                // Fractional years of seniority: whole years plus the days since the last
                // anniversary over 365 or 366. Example: hire 15/03/2018 and application 01/09/2023
                // give 5 years plus 171/365, about 5.47.
                lcAntiguedad = gProcesoAniversario ? fObtieneAntiguedad(ldtFechaIngreso, ldtFAnivAux) : fObtieneAntiguedad(ldtFechaIngreso, ldtFechaAplicacion);
                // Rounded up to the year the employee is currently in, which is the row looked up
                // in the benefit table, so 5.47 becomes 6. A whole value such as 5 stays 5, and
                // the most recent anniversary is then hire plus 4 years. Otherwise the anniversary
                // is hire plus the truncated years, which is 15/03/2023 in the example above.
                jsonEmpleadoParteFija.Antiguedad = Math.Ceiling(lcAntiguedad);
                if(lcAntiguedad == jsonEmpleadoParteFija.Antiguedad)
                {
                    if (lcAntiguedad >= 1)
                        ldtFechaAniversarioMasReciente = ldtFechaIngreso.AddYears((int)lcAntiguedad - 1);
                    else
                        ldtFechaAniversarioMasReciente = ldtFechaIngreso;
                }
                else
                {
                    ldtFechaAniversarioMasReciente = ldtFechaIngreso.AddYears((int)lcAntiguedad);
                }
                ldtFechaAniversarioSiguiente = ldtFechaAniversarioMasReciente.AddYears(1);
                jsonEmpleadoParteFija.FechaAniversario = ldtFechaAniversarioMasReciente.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                jsonEmpleadoParteFija.TopeUMAAniversario = 0;
                // From here on the replaced date drives the table lookups, the prorating loop's
                // choice of table, the UMA cap date and the CambioAntiguedad test.
                if (gProcesoAniversario)
                {
                    // sustituir la fecha de aplicacion por la del aniversario para el calculo de la antiguedad y aplicación del tope
                    ldtFechaAplicacion = ldtFechaAniversarioMasReciente;
                }

                aEmpleado.CodigoEmpleado = aEmpleado.CodigoEmpleado;

                //Antigüedad menor a 0
                if (lcAntiguedad < 0)
                {
                    // Seniority is negative when the hire or rehire date lies after the end date.
                    // Every figure is then zeroed, the modification is not applied, and a single
                    // zero detail row keeps only the table date found with seniority 0, which
                    // fObtienePrestacion raises to 1.
                    jsonEmpleadoParteFija.Antiguedad = 0;
                    jsonEmpleadoParteFija.DiasVacaciones = 0;
                    jsonEmpleadoParteFija.PorcentajePrima = 0;
                    jsonEmpleadoParteFija.DiasAguinaldo = 0;
                    jsonEmpleadoParteFija.FactorIntegracion = 0;
                    jsonEmpleadoParteFija.SBCParteFijaNuevo = 0;
                    jsonEmpleadoParteFija.CambioAntiguedad = false;
                    jsonEmpleadoParteFija.AplicaModificacion = false;
                    prestacion = fObtienePrestacion(aEmpleado.IdPrestacion, ldtFechaIngreso,jsonEmpleadoParteFija.Antiguedad, aJsonGeneralesModSbc);
                    lJsonDetalleProporciones.Add(new JsonDetalleProporcion
                    {
                        DiasAguinaldo = 0,
                        DiasTrabajados = 0,
                        DiasVacaciones = 0,
                        FechaTablaPrestaciones = prestacion.FechaVigencia,
                        PorcentajePrima = 0,
                        PorcionDiasAguinaldo = 0,
                        PorcionDiasVacaciones = 0,
                        Proporcion = 0
                    });
                    jsonEmpleadoParteFija.DetalleProporcion = lJsonDetalleProporciones;

                    // Only status "R" gets the rehire message; any other status, including "A",
                    // gets the hire message.
                    if (aEmpleado.EstadoEmpleado == "R") //reingreso
                    {
                        jsonEmpleadoParteFija.Observaciones = Tools.AddObservacion(MSG_EMP_REING_FUTURO, jsonEmpleadoParteFija.Observaciones);
                    }
                    else
                    {
                        jsonEmpleadoParteFija.Observaciones = Tools.AddObservacion(MSG_EMP_ALTA_FUTURA, jsonEmpleadoParteFija.Observaciones);
                    }
                }
                else
                {
                    DateTime ldtFechaFinMasReciente,
                        ldtFAniv,
                        ldtFechaGit;
                    int lnProporcionDiasTrabajados;
                    // Walks backward from the day before the next anniversary, one segment per
                    // benefit-table version in force. Example: anniversary 01/03/2023, application
                    // 01/09/2023, tables dated 01/01/2023 and 01/07/2023 and listed in that order.
                    // On the first pass the 01/07/2023 table covers 01/07/2023–29/02/2024, which
                    // is 244 days over a 366-day year. Because that segment starts after the
                    // anniversary, the loop repeats, and the 01/01/2023 table covers
                    // 01/03/2023–30/06/2023, which is 122 days over 365. The loop ends because
                    // that segment starts on the anniversary.
                    if (llGetDiasAnioProm == 1)
                    { 

                        // Last day of the current anniversary year, where the first segment ends.
                        ldtFAniv = ldtFechaAniversarioSiguiente.AddDays(-1);

                        do
                        {
                            jsonEmpleadoParteFijaProporciones = new JsonEmpleadoParteFija();
                            jsonEmpleadoParteFijaProporciones.Observaciones = "";

                            // A segment ending after the application date uses the table in force
                            // at the application date, so tables dated after that date are never
                            // picked; otherwise the segment uses the table in force on its own
                            // last day.
                            if (ldtFAniv > ldtFechaAplicacion)
                                ldtFechaGit = fObtieneFechaEntradaEnVigor(aJsonGeneralesModSbc, ldtFechaAplicacion, aEmpleado.IdPrestacion);
                            else
                                ldtFechaGit = fObtieneFechaEntradaEnVigor(aJsonGeneralesModSbc, ldtFAniv, aEmpleado.IdPrestacion);

                            // The segment starts at the later of the anniversary and the table's
                            // date. A 01/01/1970 result from fObtieneFechaEntradaEnVigor, meaning
                            // no matching table, makes the start the anniversary and ends the loop
                            // after this pass.
                            if (ldtFechaAniversarioMasReciente >= ldtFechaGit)
                                ldtFechaFinMasReciente = ldtFechaAniversarioMasReciente;
                            else
                                ldtFechaFinMasReciente = ldtFechaGit;

                            Decimal ANIO = fObtieneDiasAnio(ldtFechaFinMasReciente, ldtFAniv);

                            // Inclusive day count of the segment, hence the + 1.
                            lnProporcionDiasTrabajados = fReturnDaysBetweenDates(ldtFAniv, ldtFechaFinMasReciente) + 1;

                            // The row is always looked up with the whole-year seniority computed
                            // above; only the table version changes between passes.
                            prestacion = fObtienePrestacion(aEmpleado.IdPrestacion, ldtFechaGit, jsonEmpleadoParteFija.Antiguedad, aJsonGeneralesModSbc);

                            // Vacation days are prorated over ANIO (365 or 366), but aguinaldo
                            // days are prorated over the fixed 365. Example: 244 days with 12
                            // vacation days gives 244 / 366 * 12 = 8.
                            jsonEmpleadoParteFijaProporciones.DiasVacaciones = lnProporcionDiasTrabajados / ANIO * prestacion.DiasVacaciones;
                            jsonEmpleadoParteFijaProporciones.PorcentajePrima = prestacion.PorcentajePrima;
                            jsonEmpleadoParteFijaProporciones.DiasAguinaldo = lnProporcionDiasTrabajados / NumeroDias * prestacion.DiasAguinaldo;
                            lJsonDetalleProporciones.Add(new JsonDetalleProporcion
                            {
                                DiasAguinaldo = prestacion.DiasAguinaldo,
                                DiasTrabajados = lnProporcionDiasTrabajados,
                                DiasVacaciones = prestacion.DiasVacaciones,
                                FechaTablaPrestaciones = prestacion.FechaVigencia,
                                PorcentajePrima = prestacion.PorcentajePrima,
                                PorcionDiasAguinaldo = Decimal.Round(jsonEmpleadoParteFijaProporciones.DiasAguinaldo, 2, MidpointRounding.AwayFromZero),
                                PorcionDiasVacaciones = Decimal.Round(jsonEmpleadoParteFijaProporciones.DiasVacaciones, 2, MidpointRounding.AwayFromZero),
                                Proporcion = lnProporcionDiasTrabajados / ANIO
                            });

                            // Adds the table's message only when the accumulated text does not
                            // already contain it, so a fallback message repeated across passes is
                            // recorded once.
                            if (!jsonEmpleadoParteFija.Observaciones.Contains(prestacion.Observaciones))
                            {
                                jsonEmpleadoParteFijaProporciones.Observaciones = Tools.AddObservacion(prestacion.Observaciones, jsonEmpleadoParteFijaProporciones.Observaciones);
                            }

                            jsonEmpleadoParteFija.DiasVacaciones += jsonEmpleadoParteFijaProporciones.DiasVacaciones;
                            // PorcentajePrima builds up as a day-weighted average, with each pass
                            // adding its share of the year times the row's percentage.
                            jsonEmpleadoParteFija.PorcentajePrima += lnProporcionDiasTrabajados / ANIO * jsonEmpleadoParteFijaProporciones.PorcentajePrima;
                            jsonEmpleadoParteFija.DiasAguinaldo += jsonEmpleadoParteFijaProporciones.DiasAguinaldo;
                            jsonEmpleadoParteFija.Observaciones = Tools.AddObservacion(jsonEmpleadoParteFijaProporciones.Observaciones, jsonEmpleadoParteFija.Observaciones);
                            // Keeps the largest factor seen across passes; if it is still 0 after
                            // the loop, the fallback below computes one.
                            jsonEmpleadoParteFija.FactorIntegracion = Math.Max(jsonEmpleadoParteFija.FactorIntegracion, prestacion.FactorIntegracion);
                            // Example for one full-year pass: 15 aguinaldo days plus 12 vacation
                            // days at 25% prima gives 15 + 3 = 18.
                            ldSumaTotalCalculoParteFija += fProporcionPrestaciones(jsonEmpleadoParteFijaProporciones.DiasVacaciones, jsonEmpleadoParteFijaProporciones.DiasAguinaldo, prestacion.PorcentajePrima);

                            // The next, earlier segment ends the day before the current table took
                            // effect, and the loop condition stops once a segment reaches back to
                            // the anniversary.
                            ldtFAniv = ldtFechaGit.AddDays(-1);
                            

                        } while (ldtFechaFinMasReciente > ldtFechaAniversarioMasReciente);

                        if (jsonEmpleadoParteFija.FactorIntegracion == 0)
                        {
                            // Fallback factor from the summed benefits: with the total of 18
                            // above, 18 / 365 + 1 ≈ 1.0493.
                            jsonEmpleadoParteFija.FactorIntegracion = (ldSumaTotalCalculoParteFija / NumeroDias) + 1;
                        }
                    }
                    else
                    {
                       // Without prorating, one row looked up at the application date (the
                       // anniversary in anniversary mode) supplies every figure for a full year.
                       prestacion= fObtienePrestacion(aEmpleado.IdPrestacion, ldtFechaAplicacion, jsonEmpleadoParteFija.Antiguedad, aJsonGeneralesModSbc);
                        jsonEmpleadoParteFija.DiasVacaciones = prestacion.DiasVacaciones;
                        jsonEmpleadoParteFija.PorcentajePrima = prestacion.PorcentajePrima;
                        jsonEmpleadoParteFija.DiasAguinaldo = prestacion.DiasAguinaldo;
                        jsonEmpleadoParteFija.Observaciones = Tools.AddObservacion(prestacion.Observaciones, jsonEmpleadoParteFija.Observaciones);
                        jsonEmpleadoParteFija.FactorIntegracion = prestacion.FactorIntegracion;
                        if (jsonEmpleadoParteFija.FactorIntegracion == 0)
                        {
                            // Fallback factor when the row has none: (365 + aguinaldo + prima% ×
                            // vacation days) / 365, for example (365 + 15 + 0.25 × 12) / 365 = 383
                            // / 365 ≈ 1.0493.
                            jsonEmpleadoParteFija.FactorIntegracion = ((NumeroDias + jsonEmpleadoParteFija.DiasAguinaldo + ((jsonEmpleadoParteFija.PorcentajePrima / 100) * jsonEmpleadoParteFija.DiasVacaciones)) / NumeroDias);
                        }
                        // This single detail row reports 365 days worked and Proporcion 100,
                        // whereas the prorating loop stores Proporcion as a fraction of the year.
                        lJsonDetalleProporciones.Add(new JsonDetalleProporcion
                        {
                            DiasAguinaldo = prestacion.DiasAguinaldo,
                            DiasTrabajados = NumeroDias,
                            DiasVacaciones = prestacion.DiasVacaciones,
                            FechaTablaPrestaciones = prestacion.FechaVigencia,
                            PorcentajePrima = prestacion.PorcentajePrima,
                            PorcionDiasAguinaldo = Decimal.Round(prestacion.DiasAguinaldo, 2, MidpointRounding.AwayFromZero),
                            PorcionDiasVacaciones = Decimal.Round(prestacion.DiasVacaciones, 2, MidpointRounding.AwayFromZero),
                            Proporcion = 100
                        });
                    }

                    // The SBC is the factor times the daily wage, rounded to cents half away from
                    // zero: 383/365 × 500 = 524.657… becomes 524.66.
                    jsonEmpleadoParteFija.SBCParteFijaNuevo = jsonEmpleadoParteFija.FactorIntegracion * aEmpleado.Sueldodiario;
                    jsonEmpleadoParteFija.SBCParteFijaNuevo = Decimal.Round(jsonEmpleadoParteFija.SBCParteFijaNuevo, 2, MidpointRounding.AwayFromZero);
                    jsonEmpleadoParteFija.DetalleProporcion = lJsonDetalleProporciones;
                    if (gProcesoAniversario)
                    {
                        // In anniversary mode the cap passed in is replaced by the one
                        // Tools.CalculaTopeUMAS returns for the anniversary date, and that cap is
                        // also reported.
                        aTopeUMAs = Tools.CalculaTopeUMAS(aJsonGeneralesModSbc, ldtFechaAplicacion.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                        jsonEmpleadoParteFija.TopeUMAAniversario = aTopeUMAs;
                    }
                    // A value equal to the cap also counts as Topado.
                    jsonEmpleadoParteFija.SBCParteFijaTopadoNuevo = jsonEmpleadoParteFija.SBCParteFijaNuevo >= aTopeUMAs ? aTopeUMAs : jsonEmpleadoParteFija.SBCParteFijaNuevo;
                    jsonEmpleadoParteFija.Topado = jsonEmpleadoParteFija.SBCParteFijaNuevo >= aTopeUMAs ? true : false;
                    // When the year of aFechaReingreso differs from the selected exercise year,
                    // its anniversary is rebuilt in aFechaFinPeriodo's year. CambioAntiguedad is
                    // true only when that date falls between the bimester start and the
                    // application date, both inclusive.
                    if (llEjercicioVigente != Convert.ToDateTime(aFechaReingreso, CultureInfo.GetCultureInfo("es-MX")).Year)
                    {
                        // Building the date as day 1 of the month plus (day − 1) days turns 29
                        // February into 1 March in a non-leap year instead of throwing.
                        DateTime ldtFechaAux = new DateTime(aFechaFinPeriodo.Year, Convert.ToDateTime(aFechaReingreso, CultureInfo.GetCultureInfo("es-MX")).Month, 1).AddDays(Convert.ToDateTime(aFechaReingreso, CultureInfo.GetCultureInfo("es-MX")).Day - 1);
                        if (ldtFechaEntradaEnVigor <= ldtFechaAux && ldtFechaAplicacion >= ldtFechaAux)
                            jsonEmpleadoParteFija.CambioAntiguedad = true;
                        else
                            jsonEmpleadoParteFija.CambioAntiguedad = false;
                    }
                    else
                        jsonEmpleadoParteFija.CambioAntiguedad = false;
                    // An incapacity with aRespetarSBCInc set keeps every computed figure but marks
                    // the result as not to be applied.
                    if (aRespetarSBCInc && aEmpleado.Incapacitado)
                    {
                        jsonEmpleadoParteFija.AplicaModificacion = false;
                        jsonEmpleadoParteFija.Observaciones = Tools.AddObservacion(MSG_EMP_RESPETAR_INCAP, jsonEmpleadoParteFija.Observaciones);
                    }
                }
                return jsonEmpleadoParteFija;
            }
            catch (Exception)
            {
                return new JsonEmpleadoParteFija();
            }
        }

        /// <summary>
        /// Takes whole years from fReturnYearsBetweenDates and adds (days since the last
        /// anniversary + 1) / year length. A start of DateTime.MinValue yields 0. If the end
        /// precedes the start, the year count comes back as -1 and the result goes negative: start
        /// 01/10/2023 and end 01/09/2023 give -1 + 336/365 ≈ -0.08.
        /// </summary>
        internal static Decimal fObtieneAntiguedad(System.DateTime aFechaInicio, System.DateTime aFechaFin)
        {
            int ANIO = 365,
                ANIOBISIESTO = 366,
                MES = 2,
                lnAnios = 0,
                lnBisiesto = 0;
            decimal lcAnio = 0, lcAntiguedad;
            System.DateTime ldtAnivBis;

            try
            {
                if (aFechaInicio > DateTime.MinValue)
                {
                    lnAnios = fReturnYearsBetweenDates(aFechaFin, aFechaInicio);
                    var ldtFIni = aFechaInicio.AddYears(lnAnios);
                    // A 29 February start moved by AddYears into a non-leap year lands on 28
                    // February, and the extra day makes the anniversary 1 March.
                    if (!System.DateTime.IsLeapYear(ldtFIni.Year))
                    {
                        if (System.DateTime.IsLeapYear(aFechaInicio.Year))
                        {
                            if (fReturnDaysBetweenDates(aFechaInicio, new DateTime(aFechaInicio.Year, MES, 29)) == 0)
                            {
                                ldtFIni = ldtFIni.AddDays(1);
                            }
                        }
                    }
                    //Proceso que se realiza en caso de que se este obteniendo la antiguedad apartir de la fecha de aniversario, en cuyo caso se tendria que sobreescribir 
                    //la fecha con la fecha de aniversario para tomar esa como la fecha de inicio/fin para el proceso siguiente y lograr hacer el calculo de la antiguedad correctamente
                    if (gProcesoAniversario)
                    {
                        aFechaFin = ldtFIni;
                    }
                    // Inclusive day count from the anniversary to the end date. In anniversary
                    // mode the end equals the anniversary, so the count is 1 and the fraction
                    // becomes 1/365 or 1/366.
                    int lnDias = fReturnDaysBetweenDates(aFechaFin, ldtFIni) + 1;

                    lnBisiesto = ANIO;
                    // The divisor is 366 only when a leap year is involved and either the relevant
                    // 29 February lies between the anniversary and the end date or both dates fall
                    // in the same year; otherwise it is 365.
                    if (System.DateTime.IsLeapYear(ldtFIni.Year) || System.DateTime.IsLeapYear(aFechaFin.Year))
                    {
                        if (System.DateTime.IsLeapYear(ldtFIni.Year))
                            ldtAnivBis = new DateTime(ldtFIni.Year, MES, 29);
                        else
                            ldtAnivBis = new DateTime(aFechaFin.Year, MES, 29);

                        if (IsDateInRange(ldtAnivBis, ldtFIni, aFechaFin) || ldtFIni.Year == aFechaFin.Year)
                        {
                            lnBisiesto = ANIOBISIESTO;
                        }
                    }

                    lcAnio = (Decimal)lnDias / lnBisiesto * 1;
                }

                lcAntiguedad = lnAnios + lcAnio;

                return lcAntiguedad;
            }
            catch (Exception)
            {

                throw;
            }

        }

        /// <summary>
        /// Seniority at or below 1 is raised to 1, and any fraction visible at two decimals, read
        /// from the text after the '.' in its formatted form, rounds up to the next whole year: 0.4
        /// becomes 1 and 5.3 becomes 6.
        /// </summary>
        internal static Prestacion fObtienePrestacion(int aIdTablaPrestacion, DateTime aFechaIniPeriodoVig, Decimal aAntiguedad, JsonGeneralesModSbc lJsonGeneralesModSbc)
        {
            Prestacion prestacion = new Prestacion();
            aAntiguedad = aAntiguedad <= 1 ? 1 : aAntiguedad;
            string[] antiguedad = string.Format("{0:0.00}", aAntiguedad).ToString().Split('.');
            string lsMensaje = "";

            prestacion.Observaciones = "";
            if (Convert.ToInt32(antiguedad[1]) > 0)
                aAntiguedad = Math.Truncate(aAntiguedad) + 1;
            try
            {
                // Each table in Tablas[0].Prestaciones[0] with the requested id and a
                // Fechavigencia on or before the date overwrites the previous match, so the last
                // qualifying table in array order supplies the result. Within that table an exact
                // Antiguedad row wins. Failing that, the last row is used with the
                // maximum-seniority message when the seniority exceeds that row's Antiguedad.
                for (int i = 0; i < lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas.Length; i++)
                {
                    if (lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].IdTablaPrestacion == Convert.ToString(aIdTablaPrestacion)
                        && aFechaIniPeriodoVig >= Convert.ToDateTime(lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Fechavigencia, CultureInfo.GetCultureInfo("es-MX")))
                    {
                        prestacion.FechaVigencia = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Fechavigencia;
                        for (int j = 0; j < lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones.Length; j++)
                        {
                            if (aAntiguedad == lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].Antiguedad)
                            {
                                prestacion.DiasVacaciones = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].DiasVacaciones;
                                prestacion.PorcentajePrima = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].PorcentajePrima;
                                prestacion.DiasAguinaldo = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].DiasAguinaldo;
                                prestacion.FactorIntegracion = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].FactorIntegracion;

                                lsMensaje = "";  
                                break;
                            }
                            // Si el ultimo renglon de la tabla de prestaciones, es menor que la antigüedad del empleado, se toma la info del ultimo renglon
                            else if (j + 1 == lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones.Length && aAntiguedad > lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].Antiguedad)
                            {
                                prestacion.DiasVacaciones = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].DiasVacaciones;
                                prestacion.PorcentajePrima = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].PorcentajePrima;
                                prestacion.DiasAguinaldo = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].DiasAguinaldo;
                                prestacion.FactorIntegracion = lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].FactorIntegracion;
                                lsMensaje = string.Format(MSG_EMP_MAX_ANTIGUEDAD, lJsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Renglones[j].Antiguedad);
                            }
                        }
                    }
                }
                prestacion.Observaciones = Tools.AddObservacion(lsMensaje, prestacion.Observaciones);
            }
            catch (Exception)
            {
                throw;
            }
            return prestacion;
        }
        /// <summary>
        /// Returns the Fechavigencia of the last table in array order that has the given id and
        /// took effect on or before the date, or 01/01/1970 when none does.
        /// </summary>
        internal static DateTime fObtieneFechaEntradaEnVigor(JsonGeneralesModSbc ajsonGeneralesModSbc, DateTime alFechaAplicacion, int aIdTablaPrestacion)
        {
            DateTime ldtFechaIniPeriodoVig = new DateTime(1970, 1, 1);
            try
            {
                for (int i = 0; i < ajsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas.Length; i++)
                {
                    DateTime ldtFechaVigencia = Convert.ToDateTime(ajsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Fechavigencia, CultureInfo.GetCultureInfo("es-MX"));
                    if (ajsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].IdTablaPrestacion == Convert.ToString(aIdTablaPrestacion)
                        && alFechaAplicacion >= ldtFechaVigencia)
                    {
                        ldtFechaIniPeriodoVig = Convert.ToDateTime(ajsonGeneralesModSbc.Generales.Tablas[0].Prestaciones[0].Tablas[i].Fechavigencia, CultureInfo.GetCultureInfo("es-MX"));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return ldtFechaIniPeriodoVig;
        }
        /// <summary>
        /// Returns 366 when either year is leap and either the start year's 29 February (or the end
        /// year's, if only the end year is leap) lies in the inclusive range, or both dates share a
        /// year; otherwise it returns 365. Example: 01/03/2023–29/02/2024 gives 366 and
        /// 01/03/2023–30/06/2023 gives 365.
        /// </summary>
        internal static int fObtieneDiasAnio(DateTime aFechaInicio, DateTime aFechaFin)
        {
            const int ANIO = 365, ANIOBISIESTO = 366, MES = 2;
            int lnBisiesto = 0;
            DateTime ldtAnivBis = new DateTime(1900, 1, 1);

            try
            {
                lnBisiesto = ANIO;
                if (System.DateTime.IsLeapYear(aFechaInicio.Year) || System.DateTime.IsLeapYear(aFechaFin.Year))
                {
                    if (System.DateTime.IsLeapYear(aFechaInicio.Year))
                        ldtAnivBis = new DateTime(aFechaInicio.Year, MES, 29);
                    else
                        ldtAnivBis = new DateTime(aFechaFin.Year, MES, 29);

                    if (IsDateInRange(ldtAnivBis, aFechaInicio, aFechaFin) || aFechaInicio.Year == aFechaFin.Year)
                    {
                        lnBisiesto = ANIOBISIESTO;
                    }
                }
                return lnBisiesto;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Both ends are inclusive.
        /// </summary>
        internal static bool IsDateInRange(DateTime aFecha, DateTime aFechaInicio, DateTime aFechaFin)
        {
            return aFecha >= aFechaInicio && aFecha <= aFechaFin;
        }
        /// <summary>
        /// Aguinaldo days plus the prima share of vacation days, never below 0: 15 + 12 × 25 / 100
        /// = 18.
        /// </summary>
        internal static Decimal fProporcionPrestaciones(Decimal aDiasVacaciones, Decimal aDiasAguinaldo, Decimal ProcentajePrimaVacional)
        {
            return Math.Max(0, aDiasAguinaldo + (aDiasVacaciones * ProcentajePrimaVacional / 100));
        }
        /// <summary>
        /// Whole days from SecondDate to FirstDate; negative when FirstDate is earlier, and
        /// TimeSpan.Days drops any partial day.
        /// </summary>
        internal static int fReturnDaysBetweenDates(DateTime FirstDate, DateTime SecondDate)
        {
            try
            {
                TimeSpan dayDifference;
                dayDifference = FirstDate - SecondDate;
                return dayDifference.Days;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Lays the elapsed span out from 1 January 0001 and takes the resulting year minus one as
        /// the count of whole years. When SecondDate is later, adding the negative span to
        /// 0001-01-01 throws, and the catch turns that into -1.
        /// </summary>
        internal static int fReturnYearsBetweenDates(DateTime FirstDate, DateTime SecondDate)
        {
            try
            {
                DateTime ldtElapsed = new DateTime(1, 1, 1);
                TimeSpan ts = FirstDate - SecondDate;

                // Subtract 1 to discount for 1/1/0001
                DateTime ts2 = ldtElapsed + ts;
                return ts2.Year - 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Appends a message to the fixed-part result and, unless aAplicaModificacion is true,
        /// marks the result as not to be applied.
        /// </summary>
        public static void AgregaObservacion(JsonEmpleadoParteFija jsonEmpleadoParteFija, string aObservacion, bool aAplicaModificacion = false)
        {
            jsonEmpleadoParteFija.Observaciones = Tools.AddObservacion(aObservacion, jsonEmpleadoParteFija.Observaciones);
            if (!aAplicaModificacion)
            {
                jsonEmpleadoParteFija.AplicaModificacion = false;
            }
        }
    }

    public static class PercepcionesVariables
    {        
        private const string MSG_BCF_CON_PV = "El empleado tiene base cotización fija pero cotizó con IMSS Percepción Variable en el bimestre, el empleado deberá cambiar a base cotización mixta para aplicar la modificación de salario parte variable.";
        private const string MSG_BIMESTRE_PERIODOS_SIN_AUTORIZAR = "El Bimestre calculado tiene más de un periodo sin autorizar, se requiere tener autorizados todos los periodos del bimestre para generar la modificación de salarios parte variable.";
        private const string MSG_BIMESTRE_PVIGENTE_SIN_AUTORIZAR = "El último periodo del bimestre aún no está autorizado, autorice este periodo para poder aplicar la modificación de salario parte variable.";        
        private const string MSG_BCF_DIAS_BIMESTRE_EN_CERO = "Los días del bimestre no pueden ser cero, falta indicar los días del bimestre.";
        private const string MSG_EMPLEADO_PUEDE_SER_FIJO = "En el bimestre calculado el empleado dejó de obtener percepción variable, este empleado pudiera ser considerado ahora con base cotización fija.";        
        private const string MSG_RESPETAR_EMPLEADO_INCAPACITADO = "Empleado incapacitado en la fecha del cambio de SBC.";       

        /// <summary>
        /// Statuses 1 and -1 each add their message and block the variable-part modification; any
        /// other status adds nothing.
        /// </summary>
        private static void CalculaObservacionesXEstatusBimestre(int aEstatusBimestre, JsonEmpleadoParteVariable jsonEmpleadoParteVariable)
        {
            if (aEstatusBimestre == 1)
            {
                PercepcionesVariables.AgregaObservacion(jsonEmpleadoParteVariable, PercepcionesVariables.MSG_BIMESTRE_PVIGENTE_SIN_AUTORIZAR);
            }
            else if (aEstatusBimestre == -1)
            {
                PercepcionesVariables.AgregaObservacion(jsonEmpleadoParteVariable, PercepcionesVariables.MSG_BIMESTRE_PERIODOS_SIN_AUTORIZAR);
            }
        }

        /// <summary>
        /// Sums Importe over every movement; an empty array gives 0.
        /// </summary>
        private static Decimal CalculaTotalPercParteVariable(JSONMovimientosPDO[] aMovimientosPDO)
        {
            decimal ldResult = 0;
            for (int i = 0; i < aMovimientosPDO.Length; i++)
            {
                ldResult = ldResult + aMovimientosPDO[i].Importe;
            }
            return ldResult;
        }

        /// <summary>
        /// Base days are the bimester's days minus the counted incapacity and absence days and
        /// minus the days before a mid-bimester hire or rehire, floored at 0. Example: 61 − 3 − 2 −
        /// 11 = 45. Both dates go through ParseExact against dd/MM/yyyy, and a parse failure
        /// propagates out of CalculaSBCParteVariable.
        /// </summary>
        private static int CalculaDiasBase(JsonEmpleadoParteVariable jsonEmpleadoParteVariable, Parametros aParametros, string aFechaAltaReingreso)
        {
            DateTime ldtFechaAltaReingreso = DateTime.ParseExact(aFechaAltaReingreso, "dd/MM/yyyy", null);
            DateTime ldtFechaInicioBimestre = DateTime.ParseExact(aParametros.InfoBimestre.FechaInicio, "dd/MM/yyyy", null);
            int lnDiasPreviosAltaReingreso = CalculaDiasPreviosAltaReingreso(ldtFechaAltaReingreso, ldtFechaInicioBimestre);            
            int lnDiasBimestre = CalculaDiasBimestre(jsonEmpleadoParteVariable, aParametros);            
            if ((jsonEmpleadoParteVariable.DiasIncapacidades + jsonEmpleadoParteVariable.DiasAusencias + lnDiasPreviosAltaReingreso) < lnDiasBimestre)
            {
                return (lnDiasBimestre - jsonEmpleadoParteVariable.DiasIncapacidades - jsonEmpleadoParteVariable.DiasAusencias - lnDiasPreviosAltaReingreso);
            }
            return 0;
        }

        private static int CalculaDiasBimestre(JsonEmpleadoParteVariable jsonEmpleadoParteVariable, Parametros aParametros)
        {
            // A zero day count adds a message, blocks the modification and yields 0, which in turn
            // makes DiasBase 0.
            if (aParametros.InfoBimestre.Dias == 0)
            {
                PercepcionesVariables.AgregaObservacion(jsonEmpleadoParteVariable, PercepcionesVariables.MSG_BCF_DIAS_BIMESTRE_EN_CERO);
                return 0;
            }
            return (int)aParametros.InfoBimestre.Dias;
        }

        /// <summary>
        /// Counts the days from the bimester start up to the hire or rehire date: a start of 01/01
        /// and a hire of 12/01 give 11, and a date on or before the start gives 0.
        /// </summary>
        private static int CalculaDiasPreviosAltaReingreso(DateTime aFechaAltaReingreso, DateTime aFechaInicioBimestre)
        {
            if (aFechaAltaReingreso <= aFechaInicioBimestre)
            {
                return 0;
            }
            return (aFechaAltaReingreso - aFechaInicioBimestre).Days;
        }


        /// <summary>
        /// Incidence days count only when the matching discount flag is set; otherwise the result
        /// is 0.
        /// </summary>
        private static int CalculaDiasXIncidencia(bool aDescontarIncidencia, int aDiasIncidencia)
        {
            if (aDescontarIncidencia)
            {
                return aDiasIncidencia;
            }
            return 0;
        }

        /// <summary>
        /// The steps run in a set order. Incidence days are stored first because CalculaDiasBase
        /// reads them from the result. The new SBC is rounded before the cap is applied, and the
        /// bimester-status checks run only when BaseCotizacionImss is not "F". Example: a total of
        /// 9000 over 45 base days gives 200.00.
        /// </summary>
        public static JsonEmpleadoParteVariable CalculaSBCParteVariable(Empleado aEmpleado, Parametros aParametros, Decimal aTopeUMAs, int aEstatusBimestre, string aFechaAltaReingreso)
        {
            JsonEmpleadoParteVariable jsonEmpleadoParteVariable = new JsonEmpleadoParteVariable
            {
                Observaciones = "",
                AplicaModificaionSV = true,
                SBCPartVariableModificado = false,
                SVTopado = false

            };
            
            jsonEmpleadoParteVariable.DiasIncapacidades = PercepcionesVariables.CalculaDiasXIncidencia(aParametros.DescontarIncapacidades , aEmpleado.DiasIncapacidades);
            jsonEmpleadoParteVariable.DiasAusencias = PercepcionesVariables.CalculaDiasXIncidencia(aParametros.DescontarAusencias, aEmpleado.DiasAusencias);
            jsonEmpleadoParteVariable.DiasBase = PercepcionesVariables.CalculaDiasBase(jsonEmpleadoParteVariable, aParametros, aFechaAltaReingreso);
            jsonEmpleadoParteVariable.TotalPercVariable = PercepcionesVariables.CalculaTotalPercParteVariable(aEmpleado.MovimientosPDO);
            jsonEmpleadoParteVariable.SBCPartVariableNuevo = Decimal.Round(PercepcionesVariables.CalculaSBCParteVariableNuevo(jsonEmpleadoParteVariable),2, MidpointRounding.AwayFromZero);
            PercepcionesVariables.CalculaObservacionesxIncapacidad(aEmpleado, jsonEmpleadoParteVariable, aParametros);
            jsonEmpleadoParteVariable.SBCPartVariableTopadoNuevo = PercepcionesVariables.CalculaSBCParteVariableNuevoTopado(aTopeUMAs,jsonEmpleadoParteVariable);
            jsonEmpleadoParteVariable.SBCPartVariableTopadoNuevo = Decimal.Round(jsonEmpleadoParteVariable.SBCPartVariableTopadoNuevo,2, MidpointRounding.AwayFromZero);
            if (aEmpleado.BaseCotizacionImss != "F")
            {
                PercepcionesVariables.CalculaObservacionesXEstatusBimestre(aEstatusBimestre, jsonEmpleadoParteVariable);
            }
            PercepcionesVariables.CalculaObservacionesXBaseCotizacionIMSS(aEmpleado, jsonEmpleadoParteVariable);
            return jsonEmpleadoParteVariable;

        }

        public static void AgregaObservacion(JsonEmpleadoParteVariable jsonEmpleadoParteVariable, string aObservacion, bool lAplicaModificacionSV =false)
        {
            jsonEmpleadoParteVariable.Observaciones = Tools.AddObservacion(aObservacion, jsonEmpleadoParteVariable.Observaciones);
            if (!lAplicaModificacionSV)
            {
                jsonEmpleadoParteVariable.AplicaModificaionSV = false;
            }
        }

        /// <summary>
        /// An incapacity with RespetarSbcInc set only adds the message and blocks the modification;
        /// the computed SBC values stay in the result.
        /// </summary>
        private static void CalculaObservacionesxIncapacidad(Empleado aEmpleado, JsonEmpleadoParteVariable jsonEmpleadoParteVariable, Parametros aParametros)
        {
            if(aParametros.RespetarSbcInc & aEmpleado.Incapacitado)
            {
                PercepcionesVariables.AgregaObservacion(jsonEmpleadoParteVariable, PercepcionesVariables.MSG_RESPETAR_EMPLEADO_INCAPACITADO);
            }
        }

        /// <summary>
        /// Base "F" with any variable pay blocks the modification. Base "M" with no variable pay
        /// only adds a suggestion and leaves the modification enabled, and other cases add nothing.
        /// </summary>
        private static void CalculaObservacionesXBaseCotizacionIMSS(Empleado aEmpleado, JsonEmpleadoParteVariable jsonEmpleadoParteVariable)
        {
            if (jsonEmpleadoParteVariable.TotalPercVariable != 0 & aEmpleado.BaseCotizacionImss == "F")
            {
                PercepcionesVariables.AgregaObservacion(jsonEmpleadoParteVariable, PercepcionesVariables.MSG_BCF_CON_PV);
            }
            else if(jsonEmpleadoParteVariable.TotalPercVariable == 0 & aEmpleado.BaseCotizacionImss == "M")
            {
                PercepcionesVariables.AgregaObservacion(jsonEmpleadoParteVariable,PercepcionesVariables.MSG_EMPLEADO_PUEDE_SER_FIJO, true);
            }
        }

        /// <summary>
        /// Zero base days return 0 rather than dividing by zero.
        /// </summary>
        private static Decimal CalculaSBCParteVariableNuevo(JsonEmpleadoParteVariable jsonEmpleadoParteVariable)
        {
            if (jsonEmpleadoParteVariable.DiasBase == 0)
            {
                return 0;
            }
            // Writes two diagnostic lines to standard output on every call with non-zero base
            // days.
            Console.WriteLine("Impresion de dias base:" + jsonEmpleadoParteVariable.SBCPartVariableNuevo);
            Console.WriteLine(jsonEmpleadoParteVariable.DiasBase);

            return jsonEmpleadoParteVariable.TotalPercVariable / jsonEmpleadoParteVariable.DiasBase;
        }

        /// <summary>
        /// The cap applies only when the value is strictly above it, so a value equal to aTopeUMAs
        /// is not flagged SVTopado, unlike the fixed part, where equality counts.
        /// </summary>
        private static Decimal CalculaSBCParteVariableNuevoTopado(Decimal aTopeUMAs, JsonEmpleadoParteVariable jsonEmpleadoParteVariable)
        {
            if (jsonEmpleadoParteVariable.SBCPartVariableNuevo > aTopeUMAs)
            {
                jsonEmpleadoParteVariable.SVTopado = true;
                return aTopeUMAs;
            }
            return jsonEmpleadoParteVariable.SBCPartVariableNuevo;
        }

    }
}
