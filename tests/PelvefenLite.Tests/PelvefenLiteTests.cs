/*
 * Runs the built PelvefenLite as a child dotnet process with one pipe-separated argument and
 * checks its trimmed standard output. Each test gets a fresh temp copy of the test output folder
 * with an empty ConectorPelvefen subfolder. In that copy, appsettings.json has its fixed local
 * cloud address replaced by the port of the class-wide CloudServer. Downloads are compared byte
 * for byte with the catalogue blobs in the output folder, and RTF output is checked for balanced
 * groups.
 */
using BriteVexCloud.Tests;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PelvefenLite.Tests
{
    /// <summary>
    /// Runs the built PelvefenLite from a copy of its folder (which also holds the ConectorPelvefen
    /// install folder), with its shipped appsettings.json pointed at the BriteVexCloud replacement
    /// started on a free port, and reads what it prints.
    /// </summary>
    public class PelvefenLiteTests : IClassFixture<CloudServer>, IDisposable
    {
        /// <summary>
        /// Uses the host path from DOTNET_HOST_PATH when it is set, otherwise "dotnet" from PATH.
        /// </summary>
        private static string Dotnet => Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";

        /// <summary>
        /// xUnit creates a new class instance per test, so every test gets its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pelvefenlite-" + Guid.NewGuid().ToString("N"));

        public PelvefenLiteTests(CloudServer cloud)
        {
            Directory.CreateDirectory(Path.Combine(_dir, "ConectorPelvefen"));
            // Only top-level files are copied, so the catalogue folder stays in
            // AppContext.BaseDirectory, where the download test reads it.
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory))
                File.Copy(file, Path.Combine(_dir, Path.GetFileName(file)));
            var settings = Path.Combine(_dir, "appsettings.json");
            // Only that exact address is rewritten; if the text is missing, the file is left
            // unchanged.
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("http://127.0.0.1:5080", $"http://127.0.0.1:{cloud.Port}"));
        }

        public void Dispose() => Directory.Delete(_dir, true);

        private string Run(string argument)
        {
            // The working directory is the copy, so relative files such as the RTF and downloads
            // land inside it.
            var start = new ProcessStartInfo(Dotnet) { RedirectStandardOutput = true, WorkingDirectory = _dir };
            // ArgumentList passes the pipe-separated text as a single argument, with no shell
            // involved.
            start.ArgumentList.Add(Path.Combine(_dir, "PelvefenLite.dll"));
            start.ArgumentList.Add(argument);
            using (var process = Process.Start(start))
            {
                // Output is read to the end before waiting, so the child cannot stall on a full
                // stdout pipe while the test waits up to 60 s.
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                // Trim drops the trailing newline and any surrounding whitespace.
                return output.Trim();
            }
        }

        [Fact]
        public void CheckUpdate_InstalledVersionUnreadable_ReportsNotInstalled()
        {
            // The installed version is read from the Windows registry, which here gives nothing.
            Assert.StartsWith(@"{""EjecutaUpdate"":false,""MostrarDialogo"":false,""Mensaje"":""El producto Contabilidad no se encuentra instalado."",""Producto"":""Contabilidad""", Run("Contabilidad|CheckUpdate"));
        }

        [Fact]
        public void Download_SavesInstallerOfVersionInUpdatesFolder()
        {
            // The fields are "Contabilidad", "Download", "Controlada", an empty field, and the
            // version "14.1.0" in fifth position.
            var output = Run("Contabilidad|Download|Controlada||14.1.0");

            Assert.Equal(@"{""Mensaje"":""La actualización 14.1.0 de Contabilidad se descargó correctamente"",""Result"":true}", output);
            // The version's dots become dashes in the folder name, so 14.1.0 is stored under
            // "14-1-0".
            var installer = Path.Combine(_dir, @"DescargasPelvefen\Actualizaciones", "Contabilidad", "14-1-0", "cti_contabilidad_1410.zip");
            // The expected bytes come from the first file with that name anywhere under
            // catalogue/blobs.
            Assert.Equal(File.ReadAllBytes(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "catalogue", "blobs"), "cti_contabilidad_1410.zip", SearchOption.AllDirectories)[0]), File.ReadAllBytes(installer));
        }

        [Fact]
        public void Download_UnknownVersion_PrintsError()
        {
            // 9.9.9 is not in the catalogue, so the failure message carries the server's 404.
            var output = Run("Contabilidad|Download|Controlada||9.9.9");

            Assert.EndsWith(@"""Result"":false}", output);
            Assert.Contains("404", output);
        }

        [Fact]
        public void DataHelp_PrintsTechnicalLetterHtmlOfVersion()
        {
            Assert.Contains("<h3>Carta técnica BriteVex Contabilidad 14.1.0</h3>", Run("Contabilidad|DataHelp|||14.1.0"));
        }

        [Theory]
        [InlineData("Contabilidad", "14.2.1", @"{\field{\*\fldinst HYPERLINK ""https://127.0.0.1/ayuda""}{\fldrslt {haz clic aqu\'ed}}}")]
        [InlineData("Nominas", "13.5.0", @"{Consulte el portal de soporte para m\'e1s informaci\'f3n \'a0}")]
        public void DataHelpRtf_WritesLetterOfLatestVersionAsWellFormedRtfAndPrintsPath(string system, string version, string lastRun)
        {
            // The Contabilidad letter ends in a link, the Nominas one in "más información": each
            // gets its own fixed tail, which must close exactly the groups the converter opened.
            var path = @"ConectorPelvefen\carta_tecnica.rtf";

            // The version field is left empty and "rtf" is given in sixth position; the letter is
            // taken from the latest version (14.2.1 or 13.5.0), and only its relative path is
            // printed.
            Assert.Equal(path, Run(system + "|DataHelp||||rtf|"));

            var rtf = File.ReadAllText(Path.Combine(_dir, path));
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains(@"{\f0\froman Karla;}", rtf);
            Assert.Contains(@"{\b Carta t\'e9cnica BriteVex " + system + " " + version + @"}\par", rtf);
            Assert.Contains(@"\bullet\tab {Actualizaci\'f3n de los cat\'e1logos del SAT.}\par", rtf);
            Assert.Contains(@"2.\tab {Cerrar el sistema en todas las estaciones.}\par", rtf);
            Assert.Contains(lastRun, rtf);
            // A backslash skips the next character, so \' hex escapes and escaped braces are not
            // counted. For example, "{\b x}" goes to depth 1 and back to 0; any negative depth
            // fails at once, and the final depth must be 0.
            var depth = 0;
            for (var i = 0; i < rtf.Length; i++)
            {
                if (rtf[i] == '\\') i++;
                else if (rtf[i] == '{') depth++;
                else if (rtf[i] == '}') Assert.True(--depth >= 0, "a group closes at " + i + " that was never opened");
            }
            Assert.Equal(0, depth);
        }

        [Fact]
        public void UnknownAction_PrintsErrorResult()
        {
            // The message matches the .NET text for parsing an unknown enum name.
            Assert.Equal(@"{""Mensaje"":""Requested value 'Nope' was not found."",""Result"":false}", Run("X|Nope"));
        }

        [Fact]
        public void ArgumentWithoutPipe_PrintsEmptyLine()
        {
            // Without a pipe the program prints at most whitespace, which Trim reduces to "".
            Assert.Equal("", Run("nopipe"));
        }
    }
}
