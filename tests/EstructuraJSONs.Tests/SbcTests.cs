/*
 * Tests the payroll module's SBC calculation through both of its entry points: a Base64 zip
 * holding Generales.json and Empleados.json, and two plain JSON strings. The sample data is edited
 * in memory before each call. Results are read from the returned JSON: EstatusGeneralCode 1 means
 * success, with one entry per employee in ResultadoCalculoSBC. A code of 0 comes with
 * EstatusGeneralError. xUnit makes a new instance per test, so every test starts under es-MX
 * unless it sets another culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json.Linq;
using nomSbcModule;
using Xunit;

namespace EstructuraJSONs.Tests
{
    public class SbcTests
    {
        // The payroll program that loads Mains runs under Mexican regional settings.
        public SbcTests() => CultureInfo.CurrentCulture = new CultureInfo("es-MX");

        /// <summary>
        /// Read relative to the working directory, which for the test run is the output folder
        /// holding the copied data files.
        /// </summary>
        static JObject Generales() => JObject.Parse(File.ReadAllText("data/Generales.json"));
        static JObject Empleados() => JObject.Parse(File.ReadAllText("data/Empleados.json"));

        /// <summary>
        /// The archive is created with leaveOpen true, and its scope ends before ToArray. Disposing
        /// the archive writes its central directory while the memory stream stays readable.
        /// </summary>
        static string Zip(params (string name, string text)[] entries)
        {
            using var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var (name, text) in entries)
                    using (var w = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8)) w.Write(text);
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// The zip entry point answers with a Base64 zip whose sbcResultado.json holds the result.
        /// The answer is unpacked here so both entry points return a JObject.
        /// </summary>
        static JObject CallZip(string inputB64)
        {
            using var zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(((IMains)new Mains()).ProcessSBCemployees(inputB64))));
            using var reader = new StreamReader(zip.GetEntry("sbcResultado.json").Open());
            return JObject.Parse(reader.ReadToEnd());
        }

        /// <summary>
        /// The plain entry point takes the employees before the general data, the reverse of this
        /// helper's arguments.
        /// </summary>
        static JObject Sbc(JObject generales, JObject empleados, bool zipped = true) => zipped
            ? CallZip(Zip(("Generales.json", generales.ToString()), ("Empleados.json", empleados.ToString())))
            : JObject.Parse(((IMains)new Mains()).ProcessSBCemployeess2(empleados.ToString(), generales.ToString()));

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Sbc_FromZipAndPlainJson_GivesFixedVariableAndCappedParts(bool zipped)
        {
            var r = Sbc(Generales(), Empleados(), zipped);

            Assert.Equal(1, (int)r["EstatusGeneralCode"]);
            // 2714.25 is 25 times 108.57, the cap for the default application date.
            Assert.Equal(2714.25m, (decimal)r["Tope25UMASFechaAplica"]);
            var e = r["ResultadoCalculoSBC"];
            // 2nd year of service: 14 vacation days at 25% and 15 days of aguinaldo -> (365+15+3.5)/365 * 500.
            Assert.Equal(2m, (decimal)e[0]["SBCParteFija"]["Antiguedad"]);
            Assert.Equal(14m, (decimal)e[0]["SBCParteFija"]["DiasVacaciones"]);
            Assert.Equal(525.34m, (decimal)e[0]["SBCNuevo"]);
            // Mixed base: 400 * 1.050685 + 1200 / (61 days - 1 absence).
            Assert.Equal(20.00m, (decimal)e[1]["SBCParteVariable"]["SBCPartVariableNuevo"]);
            Assert.Equal(440.27m, (decimal)e[1]["SBCNuevo"]);
            // 3000 * 385/365 = 3164.38, capped at 25 UMA.
            Assert.Equal(3164.38m, (decimal)e[2]["SBCNuevo"]);
            Assert.Equal(2714.25m, (decimal)e[2]["SBCTopadoNuevo"]);
            Assert.True((bool)e[2]["SBCTopado"]);
        }

        [Fact]
        public void Sbc_OnAMonthFirstCulture_StillReadsTheDatesDayFirst()
        {
            // Under en-US a date like 15/09/2023 would not parse month-first, so unchanged results
            // show the dates are read day-first whatever the culture.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");

            var r = Sbc(Generales(), Empleados());

            Assert.Equal(1, (int)r["EstatusGeneralCode"]);
            Assert.Equal(525.34m, (decimal)r["ResultadoCalculoSBC"][0]["SBCNuevo"]);
            Assert.Equal(440.27m, (decimal)r["ResultadoCalculoSBC"][1]["SBCNuevo"]);
        }

        [Fact]
        public void FixedPart_OfAnEmployeeHiredAfterTheApplicationDateIsZero()
        {
            var emp = Empleados();
            // A hire date after the default application date leaves no fixed part to change.
            emp["Empleados"][0]["Fechaalta"] = "15/07/2024";

            var fija = Sbc(Generales(), emp)["ResultadoCalculoSBC"][0]["SBCParteFija"];

            Assert.Equal(0m, (decimal)fija["SBCParteFijaNuevo"]);
            Assert.False((bool)fija["AplicaModificacion"]);
        }

        [Fact]
        public void FixedPart_ProratesTheBenefitTablesInForceOverTheAnniversaryYear()
        {
            var g = Generales();
            g["Generales"]["Parametros"]["opcionDiasVacaciones"] = 1;
            // The new table is a copy of the first one with a 2024 start date and richer benefits
            // in row 1. It is appended at the end, yet the result lists it first in
            // DetalleProporcion.
            var tablas = (JArray)g["Generales"]["Tablas"][0]["Prestaciones"][0]["Tablas"];
            var nueva = (JObject)tablas[0].DeepClone();
            nueva["Fechavigencia"] = "01/01/2024";
            nueva["Renglones"][1]["DiasVacaciones"] = 20;
            nueva["Renglones"][1]["PorcentajePrima"] = 50;
            nueva["Renglones"][1]["DiasAguinaldo"] = 30;
            tablas.Add(nueva);

            var fija = Sbc(g, Empleados())["ResultadoCalculoSBC"][0]["SBCParteFija"];

            // 15/09/2023-31/12/2023 (108 days) on the 2023 table, 01/01/2024-14/09/2024 (258 of 366) on the 2024 one.
            Assert.Equal(108m, (decimal)fija["DetalleProporcion"][1]["DiasTrabajados"]);
            Assert.Equal(258m, (decimal)fija["DetalleProporcion"][0]["DiasTrabajados"]);
            Assert.Equal(546.20m, (decimal)fija["SBCParteFijaNuevo"]);
        }

        [Theory]
        [InlineData(true, 42, 28.57)]
        [InlineData(false, 45, 26.67)]
        public void VariablePart_DividesByBimesterDaysLessDiscountedDaysAndDaysBeforeHire(bool descontarIncapacidades, int diasBase, double sbcVariable)
        {
            var g = Generales();
            g["Generales"]["Parametros"]["descontarIncapacidades"] = descontarIncapacidades;
            var emp = Empleados();
            emp["Empleados"][1]["Fechaalta"] = "16/05/2024";
            emp["Empleados"][1]["DiasIncapacidades"] = 3;

            var variable = Sbc(g, emp)["ResultadoCalculoSBC"][1]["SBCParteVariable"];

            Assert.Equal(diasBase, (int)variable["DiasBase"]);
            Assert.Equal((decimal)sbcVariable, (decimal)variable["SBCPartVariableNuevo"]);
        }

        [Theory]
        [InlineData("01/07/2024", 2714.25)]
        [InlineData("15/01/2024", 2593.50)]
        public void Cap_Is25TimesTheUmaInForceOnTheApplicationDate(string fechaAplicacion, double tope)
        {
            var g = Generales();
            g["Generales"]["Parametros"]["fechaAplicacion"] = fechaAplicacion;
            var emp = Empleados();
            // The large amount pushes employee 1's variable part over the cap, while employee 2's
            // fixed part is over it already.
            emp["Empleados"][1]["MovimientosPDO"][0]["Importe"] = 200000;

            var r = Sbc(g, emp);

            Assert.Equal((decimal)tope, (decimal)r["Tope25UMASFechaAplica"]);
            Assert.Equal((decimal)tope, (decimal)r["ResultadoCalculoSBC"][2]["SBCParteFija"]["SBCParteFijaTopadoNuevo"]);
            var variable = r["ResultadoCalculoSBC"][1]["SBCParteVariable"];
            Assert.True((bool)variable["Topado"]);
            Assert.Equal((decimal)tope, (decimal)variable["SBCPartVariableTopadoNuevo"]);
            Assert.Equal((decimal)tope, (decimal)r["ResultadoCalculoSBC"][1]["SBCTopadoNuevo"]);
        }

        [Theory]
        [InlineData("noBase64", "La cadena de entrada no corresponde al formato requerido.")]
        [InlineData("sinGenerales", "El archivo zip no contiene la información necesaria.")]
        [InlineData("otroArchivo", "El archivo zip no contiene la información necesaria, generales.json inexistente.")]
        [InlineData("sinEmpleados", "No se encontraron empleados para el filtro seleccionado.")]
        public void RejectedZip_IsAnsweredWithStatus0AndItsMessage(string caso, string mensaje)
        {
            string empleados = Empleados().ToString();
            // The default arm covers "sinEmpleados": both files are present, but the employee list
            // is empty. "otroArchivo" has two entries, neither named Generales.json.
            string input = caso switch
            {
                "noBase64" => "no es base64",
                "sinGenerales" => Zip(("Empleados.json", empleados)),
                "otroArchivo" => Zip(("Empleados.json", empleados), ("Otros.json", "{}")),
                _ => Zip(("Generales.json", Generales().ToString()), ("Empleados.json", "{\"Empleados\":[]}")),
            };

            var r = CallZip(input);

            Assert.Equal(0, (int)r["EstatusGeneralCode"]);
            Assert.Equal(mensaje, (string)r["EstatusGeneralError"]);
        }

        [Theory]
        [InlineData("fechaAplicacion", "La fecha de aplicación no es válida.")]
        [InlineData("empleados", "No se encontraron empleados para el filtro seleccionado.")]
        public void RejectedPlainJson_IsAnsweredWithStatus0AndItsMessage(string caso, string mensaje)
        {
            var g = Generales();
            var emp = Empleados();
            // 31/02/2024 has the right format but names a day that does not exist.
            if (caso == "fechaAplicacion") g["Generales"]["Parametros"]["fechaAplicacion"] = "31/02/2024";
            else emp["Empleados"] = new JArray();

            var r = Sbc(g, emp, zipped: false);

            Assert.Equal(0, (int)r["EstatusGeneralCode"]);
            Assert.Equal(mensaje, (string)r["EstatusGeneralError"]);
        }
    }
}
