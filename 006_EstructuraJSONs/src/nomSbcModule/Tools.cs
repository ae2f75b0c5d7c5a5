/*
 * Static helpers for the SBC module. They convert between Base64 zips and objects, validate input
 * layer by layer, optionally dump debug JSON to disk, join observation texts and look up the
 * 25-UMA cap. Validation runs in a chain: ValidaInputB64 checks the string with CheckIfBase64,
 * opens the zip with ConvierteBase64ArchivoZip, and passes each entry to IsValidJson, which checks
 * date fields with IsValidDate. No state is shared between the methods.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Xml;
using System.Security;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Linq;
using System.Globalization;
using ModSBC.Entidades;
using Newtonsoft.Json.Linq;
using EstructuraJSONs;

namespace nomSbcModule
{
    public static class Tools
    {
        /// <summary>
        /// The archive reads from a MemoryStream over the decoded bytes. Invalid Base64 throws
        /// FormatException, and bytes that are not a zip throw when the archive is constructed.
        /// </summary>
        public static ZipArchive ConvierteBase64ArchivoZip(String strBase64)
        {
            var bytes = Convert.FromBase64String(strBase64);
            var MyMemoryStream = new MemoryStream(bytes);
            return new ZipArchive(MyMemoryStream);
        }

        /// <summary>
        /// Serializes the object as indented JSON into a single zip entry named sbcResultado.json
        /// and returns the zip as Base64. Any failure returns an empty string.
        /// </summary>
        public static string ConvierteObjToZipB64(Object obj)
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
                using (var memoryStream = new MemoryStream())
                {
                    // leaveOpen is true so that disposing the archive, which writes the zip's
                    // central directory, does not close memoryStream before its bytes are read.
                    using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
                    {
                        var demoFile = archive.CreateEntry("sbcResultado.json", CompressionLevel.Optimal);

                        using (var entryStream = demoFile.Open())
                        using (var streamWriter = new StreamWriter(entryStream))
                        {
                            streamWriter.Write(jsonString);
                        }
                    }

                    memoryStream.Close();
                    // MemoryStream.ToArray still returns the buffer after Close, and by this point
                    // the archive has been disposed, so the zip is complete.
                    return Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Writes the object's compact JSON to C:\Temp\NOMINAS\ plus the given name, but only when
        /// debugModSal.txt exists there. Without that marker, nothing is written and the method
        /// returns true. A write error returns false and is not rethrown, so the calculation
        /// continues.
        /// </summary>
        public static bool GeneraArchivo(Object obj, string nombreArchivo)
        {
            string debugFilePath = @"C:\Temp\NOMINAS\debugModSal.txt";
            if (!File.Exists(debugFilePath))
                return true;
            try
            {
                string directoryPath = @"C:\Temp\NOMINAS\";
                string filePath = directoryPath + nombreArchivo;
                using (FileStream fs = File.Create(filePath))
                {
                    String jstr = JsonConvert.SerializeObject(obj);
                    Byte[] info = new UTF8Encoding(true).GetBytes(jstr);
                    // Add some information to the file.
                    fs.Write(info, 0, info.Length);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends an observation to a comma-separated list. An empty observation leaves the list
        /// as it is; for example "A" plus "B" gives "A, B".
        /// </summary>
        public static String AddObservacion(String aObservacion, String aListaObservaciones)
        {
            if (aObservacion != "")
            {
                if (aListaObservaciones != "")
                    aListaObservaciones = aListaObservaciones + ", " + aObservacion;
                else
                    aListaObservaciones = aObservacion;
            }
            return aListaObservaciones;
        }



        /// <summary>
        /// Returns false with a Spanish message at the first failed check: empty string, bad Base64
        /// shape, a zip that does not have exactly two entries, a missing empleados.json or
        /// generales.json (names compared trimmed and lowercased), or an entry that fails
        /// IsValidJson. A null input throws on Length and falls into the outer catch's general
        /// error.
        /// </summary>
        public static Boolean ValidaInputB64(String inputB64, out String msj)
        {
            Boolean bRes = true;
            msj = String.Empty;
            try
            {
                if (inputB64.Length <= 0)
                {
                    msj = "La cadena de entrada esta vacia.";
                    return false;
                }
                else
                {
                    if (!inputB64.CheckIfBase64())
                    {
                        msj = "La cadena de entrada no corresponde al formato requerido.";
                        return false;
                    }
                    try
                    {
                        var zipFile = Tools.ConvierteBase64ArchivoZip(inputB64);
                        // Requiring exactly two entries, together with both names being present,
                        // means the zip holds just these two files.
                        if (zipFile.Entries.Count != 2)
                        {
                            msj = "El archivo zip no contiene la información necesaria.";
                            return false;
                        }

                        if (!zipFile.Entries.Any(z => { return (z.Name.ToLower().Trim() == "empleados.json"); }))
                        {
                            msj = "El archivo zip no contiene la información necesaria, empleados.json inexistente.";
                            return false;
                        }
                        if (!zipFile.Entries.Any(z => { return (z.Name.ToLower().Trim() == "generales.json"); }))
                        {
                            msj = "El archivo zip no contiene la información necesaria, generales.json inexistente.";
                            return false;
                        }

                        foreach (ZipArchiveEntry entry in zipFile.Entries)
                        {
                            String json = new string(new StreamReader(entry.Open(), Encoding.UTF8).ReadToEnd().ToArray());
                            // The entry name is lowercased before the call, so "Generales.json"
                            // reaches IsValidJson as "generales.json" and gets the
                            // general-parameter checks.
                            if (!IsValidJson(json, entry.Name.Trim().ToLower(), out msj))
                                return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        msj = "Error al generar archivo .zip" + Environment.NewLine;
                        msj = msj + ex.Message;
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                msj = "Error general de válidación:" + Environment.NewLine;
                msj = msj + ex.Message;
                return false;
            }
            return bRes;
        }

        /// <summary>
        /// Rejects null or empty strings, lengths not divisible by 4, and any space, tab or line
        /// break, then confirms by decoding. A 4-character string such as "QUJD" passes both steps.
        /// </summary>
        private static bool CheckIfBase64(this string base64String)
        {
            if (string.IsNullOrEmpty(base64String) ||
                base64String.Length % 4 != 0
               || base64String.Contains(" ") || base64String.Contains("\t")
               || base64String.Contains("\r") || base64String.Contains("\n"))
                return false;
            try
            {
                Convert.FromBase64String(base64String);
                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// Validates one input file. The trimmed text must be wrapped in braces or brackets. The
        /// file must then deserialize, its listed date fields must pass IsValidDate, and an
        /// employee file must contain at least one employee. Only the date and empty-list failures
        /// set msjJson; a bad shape or an exception returns false with an empty message.
        /// </summary>
        public static Boolean IsValidJson(string strInput, string name, out String msjJson)
        {
            msjJson = String.Empty;
            strInput = strInput.Trim();
            // This shape test only checks the first and last characters; content errors are caught
            // by the deserialization below.
            if ((strInput.StartsWith("{") && strInput.EndsWith("}")) || //For object
                    (strInput.StartsWith("[") && strInput.EndsWith("]"))) //For array
            {
                try
                {
                    ModSbcJson jsonObj = new ModSbcJson();
                    if (name == "generales.json")
                    {
                        try
                        {
                            jsonObj.GeneralesModSbc = JsonConvert.DeserializeObject<JsonGeneralesModSbc>(strInput);
                        }
                        catch
                        {
                            jsonObj.GeneralesModSbc = JsonConvert.DeserializeObject<JsonGeneralesModSbc>(strInput);
                        }
                        // Only the application date and the current-period dates are checked here.
                        // The bimester dates and UMA validity dates are not, and they are parsed
                        // later during the calculation.
                        if (!IsValidDate(jsonObj.GeneralesModSbc.Generales.Parametros.FechaAplicacion))
                        {
                            msjJson = "La fecha de aplicación no es válida.";
                            return false;
                        }
                        if (!IsValidDate(jsonObj.GeneralesModSbc.Generales.Parametros.FechaFinPeriodoVig))
                        {
                            msjJson = "La fecha fin del periodo no es válida.";
                            return false;
                        }
                        if (!IsValidDate(jsonObj.GeneralesModSbc.Generales.Parametros.FechaInicioPeriodoVig))
                        {
                            msjJson = "La fecha de inicio del periodo no es válida.";
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            jsonObj.EmpleadosSbc = JsonConvert.DeserializeObject<JsonEmpleadosMsbc>(strInput);
                        }
                        catch
                        {
                            jsonObj.EmpleadosSbc = JsonConvert.DeserializeObject<JsonEmpleadosMsbc>(strInput);
                        }
                        // A null Empleados array throws here and ends in the general catch below,
                        // returning false with no message.
                        if (jsonObj.EmpleadosSbc.Empleados.Length == 0)
                        {
                            msjJson = "No se encontraron empleados para el filtro seleccionado.";
                            return false;
                        }
                        foreach (Empleado em in jsonObj.EmpleadosSbc.Empleados)
                        {
                            if (!IsValidDate(em.Fechaalta))
                            {
                                msjJson = "La Fecha de alta no es válida.";
                                return false;
                            }
                            if (!IsValidDate(em.Fechabaja))
                            {
                                msjJson = "La Fecha de baja no es válida.";
                                return false;
                            }
                            if (!IsValidDate(em.Fechacorte))
                            {
                                msjJson = "La Fecha de corte no es válida.";
                                return false;
                            }
                            if (!IsValidDate(em.FechaNacimiento))
                            {
                                msjJson = "La Fecha de nacimiento no es válida.";
                                return false;
                            }
                            if (!IsValidDate(em.Fechareingreso))
                            {
                                msjJson = "La Fecha de reingreso no es válida.";
                                return false;
                            }
                            if (!IsValidDate(em.FechaSueldoDiario))
                            {
                                msjJson = "La Fecha del sueldo diario no es válida.";
                                return false;
                            }
                            if (!IsValidDate(em.FechaSueldoIntegrado))
                            {
                                msjJson = "La Fecha del sueldo integrado no es válida.";
                                return false;
                            }
                            if (!IsValidDate(em.FechaSueldoVariable))
                            {
                                msjJson = "La Fecha del sueldo variable no es válida.";
                                return false;
                            }
                        }
                    }
                    return true;
                }// fin try
                catch (JsonReaderException jex)
                {
                    jex.ToString();
                    return false;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return false;
                }
            } // fin if strInput formato correcto
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads day before month and accepts null. This is looser than the dd/MM/yyyy ParseExact
        /// used when calculating.
        /// </summary>
        static bool IsValidDate(string sDate)
        {
            try
            {
                // Convert.ToDateTime returns DateTime.MinValue for null without throwing, which is
                // why missing dates pass.
                Convert.ToDateTime(sDate, CultureInfo.GetCultureInfo("es-MX"));
                return true;
            }
            catch
            {
                return false;
            }
        } //IsValidDate

        /// <summary>
        /// Returns 25 times the UMA value in effect on aFechaRef (dd/MM/yyyy). That value comes
        /// from the row, across all tables and UMA entries, with the latest FechaVigencia on or
        /// before the date. Example: rows 01/02/2022 = 96.22 and 01/02/2023 = 103.74 give 2593.50
        /// for 15/03/2023. If no row qualifies, the first row read is used, giving 2405.50 for
        /// 10/01/2022. With no rows at all, the result is 0.
        /// </summary>
        public static Decimal CalculaTopeUMAS(JsonGeneralesModSbc jsonGeneralesModSbc, String aFechaRef)
        {
            Int32 i;
            Int32 j;
            Int32 k;
            // Calcula tope 25 UMAS
            Decimal UMA;
            UMA = 0;
            Boolean primeraUMA;
            primeraUMA = true;
            DateTime fechaRef = DateTime.ParseExact(aFechaRef, "dd/MM/yyyy", null);
            // The 01/01/1900 floor with a strict > means a row dated exactly 01/01/1900 never
            // replaces the first-row fallback. Among rows with the same date, the first one read
            // is kept.
            DateTime fechaVigenciaMejorando = DateTime.ParseExact("01/01/1900", "dd/MM/yyyy", null);
            for (i = 0; i < jsonGeneralesModSbc.Generales.Tablas.Length; i++)
            {
                for (j = 0; j < jsonGeneralesModSbc.Generales.Tablas[i].UMA.Length; j++)
                {
                    for (k = 0; k < jsonGeneralesModSbc.Generales.Tablas[i].UMA[j].Renglones.Length; k++)
                    {
                        if (primeraUMA)
                        {
                            UMA = jsonGeneralesModSbc.Generales.Tablas[i].UMA[j].Renglones[k].Valor;
                            primeraUMA = false;
                        }
                        // Every row's date is parsed with ParseExact, so one malformed
                        // FechaVigencia throws and stops the whole calculation.
                        DateTime fechav = DateTime.ParseExact(jsonGeneralesModSbc.Generales.Tablas[i].UMA[j].Renglones[k].FechaVigencia, "dd/MM/yyyy", null);
                        if (fechav <= fechaRef)
                        {
                            if (fechav > fechaVigenciaMejorando)
                            {
                                fechaVigenciaMejorando = fechav;
                                UMA = jsonGeneralesModSbc.Generales.Tablas[i].UMA[j].Renglones[k].Valor;
                            }
                        }
                    }
                }
            }
            return UMA * 25;
        } // CalculaTopeUMAS



    }
}
