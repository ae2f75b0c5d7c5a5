/*
 * Drives the baseline diagnosis endpoints through the in-memory app host while the service
 * replacement runs, and compares the results with the files of the baseline's blob folder. Each
 * test gets a fresh temporary ProgramFiles(x86), set through the environment, so product files can
 * be placed, altered or removed per test. Dispose deletes the product folder and clears the
 * variable. Session cookies pass from one call to the next through a shared container, and every
 * call must answer 200.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Britevex.Diagnostic.WebApp.Tests
{
    /// <summary>
    /// Diagnosis and repair of api/BaseLineLocal against the baseline of Contabilidad 14.2.1 in the
    /// BriteVexCloud catalogue. The baseline's files live under %ProgramFiles(x86)%, pointed here at
    /// a temporary folder.
    /// </summary>
    [Collection("Cloud")]
    public class DiagnosisTests : IClassFixture<WebApplicationFactory<Program>>, IDisposable
    {
        /// <summary>
        /// The baseline's blob folder in the replacement's catalogue, relative to the repository
        /// root that Repository supplies.
        /// </summary>
        private const string Blobs = "stubs/BriteVexCloud/catalogue/blobs/82f9be81-340a-4ff2-9d10-dd966c605b6f/";
        /// <summary>
        /// The query ends with Type=, so each test appends the type and any further parameters.
        /// </summary>
        private const string Product = "/api/BaseLineLocal/JsonInit?System=Contabilidad&Version=14.2.1&InstallType=Local&Type=";
        private readonly WebApplicationFactory<Program> _factory;
        /// <summary>
        /// A unique name for each test instance keeps tests from seeing each other's product files.
        /// </summary>
        private readonly string _programFiles = Path.Combine(Path.GetTempPath(), "diagnosis-" + Guid.NewGuid().ToString("N"));
        private readonly string _productFolder;
        private readonly CookieContainer _cookies = new CookieContainer();

        public DiagnosisTests(CloudFixture cloud, WebApplicationFactory<Program> factory)
        {
            // Start returns at once when the replacement is already running, so every test of the
            // class can call it.
            cloud.Start();
            _factory = factory;
            // The variable is process-wide, so it stays in force for all code in the process until
            // Dispose sets it back to null.
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", _programFiles);
            // The baseline's folder keeps its backslashes: under .NET here they are part of a name.
            _productFolder = _programFiles + @"\Britevex\Contabilidad\";
            Directory.CreateDirectory(_productFolder);
        }

        public void Dispose()
        {
            // Only the product folder is removed, recursively; the temporary parent folder stays.
            Directory.Delete(_productFolder, true);
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", null);
        }

        /// <summary>
        /// The repository root is the build output path cut just before this test project's tests
        /// folder, with its trailing separator kept. When the output lies elsewhere, IndexOf gives
        /// -1 and Substring throws.
        /// </summary>
        internal static string Repository => AppContext.BaseDirectory.Substring(0, AppContext.BaseDirectory.IndexOf(Path.Combine("tests", "Britevex.Diagnostic.WebApp.Tests")));

        /// <summary>
        /// GET through the app's host, carrying its session cookie from one call to the next.
        /// </summary>
        private async Task<string> Get(string path)
        {
            var (status, body) = await _factory.Send("GET", path, cookies: _cookies);
            Assert.Equal(200, status);
            return body;
        }

        private async Task<int> FileStatus(string name)
        {
            JToken result = JToken.Parse(await Get(Product + "Install&FullDiagnostic=false"));
            // Single throws when the file has no row or more than one, so a renamed SubType fails
            // the test here. Each call diagnoses again, so the status reflects the folder at that
            // moment.
            return (int)result["BaseLineAdapter"].Single(x => (string)x["SubType"] == name)["Status"];
        }

        [Fact]
        public async Task ProductFilesAreCheckedHereByPresenceAndHash()
        {
            // The copy matches the catalogue blob byte for byte. It reports 0, a file with other
            // content reports 2, and the same file reports 4 once it is deleted.
            File.Copy(Path.Combine(Repository, Blobs, "Contabilidad.ini"), _productFolder + "/Contabilidad.ini");
            File.WriteAllText(_productFolder + "/LEEME_Contabilidad.txt", "otra versión");

            Assert.Equal(0, await FileStatus("Contabilidad.ini"));
            Assert.Equal(2, await FileStatus("LEEME_Contabilidad.txt"));

            File.Delete(_productFolder + "/Contabilidad.ini");
            Assert.Equal(4, await FileStatus("Contabilidad.ini"));
        }

        [Fact]
        public async Task FullDiagnosisChecksEveryKindOfItem()
        {
            JToken rows = JToken.Parse(await Get(Product + "Install"))["BaseLineAdapter"];

            Assert.Equal(13, rows.Count());
            Assert.Equal(3, (int)rows.Single(x => (string)x["SubType"] == "Carta técnica")["Status"]);
            Assert.Equal(0, (int)rows.Single(x => (string)x["SubType"] == "http://127.0.0.1:5080/api/System")["Status"]);
            Assert.Equal(4, (int)rows.Single(x => (string)x["SubType"] == "CtiContabilidad.dll")["Status"]);
        }

        [Fact]
        public async Task NotInstalledProductListsTheRequirementsToInstall()
        {
            JToken rows = JToken.Parse(await Get(Product + "NoProducto"))["BaseLineAdapter"];
            JToken install = JToken.Parse(await Get("/api/BaseLineLocal/AppToInstall"));

            // With the NoProducto type, this machine's operating system is reported as not
            // compatible, and AppToInstall lists the three installers in the order shown.
            Assert.Contains("no es compatible", (string)rows.Single(x => (string)x["SubType"] == "Sistema operativo")["Detail"]);
            Assert.Equal(new[] { "NET FRAMEWORK 4.6.1.EXE", "SQLEXPR2019_X64_ESN.EXE", "VC_REDIST.X86.EXE" }, install.Select(x => (string)x["InstallerName"]));
        }

        [Fact]
        public async Task RepairFolderComesFromTheServiceWithTheBaselinesFiles()
        {
            // The path is relative, so downloads land under the test process's working directory.
            // The folder is removed first so that IsDownloaded starts out false.
            string folder = Path.Combine("DescargasPelvefen", "Actualizaciones", "Contabilidad", "14-2-1");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            Assert.False((bool)JToken.Parse(await Get(Product + "Install&FullDiagnostic=false"))["IsDownloaded"]);
            Assert.Equal("true", await Get("/api/BaseLineLocal/InternetIsNecessary/Contabilidad/14.2.1/Install/Local"));

            // The repair call downloads the baseline's files from the service. Afterwards the
            // downloaded file must equal the catalogue blob, IsDownloaded turns true and Internet
            // is no longer needed.
            Assert.Contains("\"success\":true", await Get("/api/BaseLineLocal?system=Contabilidad&version=14.2.1"));

            Assert.Equal(File.ReadAllBytes(Path.Combine(Repository, Blobs, "LEEME_Contabilidad.txt")), File.ReadAllBytes(Path.Combine(folder, "LEEME_Contabilidad.txt")));
            Assert.True((bool)JToken.Parse(await Get(Product + "Install&FullDiagnostic=false"))["IsDownloaded"]);
            Assert.Equal("false", await Get("/api/BaseLineLocal/InternetIsNecessary/Contabilidad/14.2.1/Install/Local"));
        }

        [Fact]
        public async Task UnknownSystemVersionGivesNoRows()
        {
            JToken result = JToken.Parse(await Get("/api/BaseLineLocal/JsonInit?System=Desconocido&Version=1.0.0&InstallType=Local&Type=Install"));

            Assert.Empty(result["BaseLineAdapter"]);
        }

        [Fact]
        public async Task DiagnosticadorPageOffersTheProductsAndRunsJsonInit()
        {
            string page = await Get("/Diagnosticador/Diagnosticador");

            // The system select arrives empty in the markup, and the page holds the JsonInit
            // address.
            Assert.Contains("<select id=\"system\"></select>", page);
            Assert.Contains("/api/BaseLineLocal/JsonInit", page);
        }
    }
}
