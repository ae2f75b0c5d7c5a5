// Does the part of the payroll program that loads the COM class "Mains": packs Generales.json and
// Empleados.json into a Base64 zip, calls ProcessSBCemployees (DispId 3) and prints the
// sbcResultado.json of the zip it answers. With --json it hands both files as plain JSON to
// ProcessSBCemployeess2 (DispId 4) and prints its answer.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using nomSbcModule;

namespace nomSbcModule.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            bool plainJson = args.Length > 0 && args[0] == "--json";
            if (args.Length != (plainJson ? 3 : 2))
            {
                Console.Error.WriteLine("Uso: nomSbcModule.Example [--json] Generales.json Empleados.json");
                return 1;
            }
            string generales = args[plainJson ? 1 : 0], empleados = args[plainJson ? 2 : 1];
            // The payroll program runs under Mexican regional settings, which is how the module reads
            // its dates (dd/MM/yyyy) and amounts.
            CultureInfo.CurrentCulture = new CultureInfo("es-MX");
            IMains mains = new Mains();

            if (plainJson)
            {
                Console.WriteLine(mains.ProcessSBCemployeess2(File.ReadAllText(empleados), File.ReadAllText(generales)));
                return 0;
            }

            string inputB64;
            using (var zipStream = new MemoryStream())
            {
                using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                {
                    zip.CreateEntryFromFile(generales, "Generales.json");
                    zip.CreateEntryFromFile(empleados, "Empleados.json");
                }
                inputB64 = Convert.ToBase64String(zipStream.ToArray());
            }

            string answerB64 = mains.ProcessSBCemployees(inputB64);
            using (var answer = new ZipArchive(new MemoryStream(Convert.FromBase64String(answerB64))))
            using (var reader = new StreamReader(answer.GetEntry("sbcResultado.json").Open()))
                Console.WriteLine(reader.ReadToEnd());
            return 0;
        }
    }
}
