/*
 * Runs the app as a real Kestrel host and calls its LinkSystems and BaseLineLocal actions over
 * HTTP, on a machine with no product or SQL Server installed, so most assertions check the failure
 * message each step gives. xUnit builds a new instance for every test, so the constructor starts a
 * fresh host and makes sure the shared service is up, and Dispose stops the host again. Send
 * returns any status and the raw body, while Call requires 200 and parses JSON. Tests that
 * download installers delete DescargasPelvefen\Actualizaciones at the end, so the next test starts
 * with no downloads.
 */
using Britevex.Diagnostic.Storage;
using Britevex.Diagnostic.WebApp.Properties;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Britevex.Diagnostic.WebApp.Tests
{
    /// <summary>
    /// api/LinkSystems, the updater page and the automatic update service in the app as it runs:
    /// its own Kestrel host on 127.0.0.5:5000 (LinkSystems calls its own BaseLineLocal actions over
    /// HTTP), the service replacement on 127.0.0.1:5080 and, for the server checks, another
    /// instance on 127.0.0.6:5000. No product is installed on this machine.
    /// </summary>
    [Collection("Cloud")]
    public class LinkSystemsTests : IDisposable
    {
        /// <summary>
        /// Address the host binds to and the default target of Send.
        /// </summary>
        private const string App = "http://127.0.0.5:5000";
        private readonly IWebHost _host;
        /// <summary>
        /// Download and install calls can outlast HttpClient's default 100-second timeout.
        /// </summary>
        private readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };

        /// <summary>
        /// The host starts first and must be up within 30 seconds. cloud.Start returns at once when
        /// the service already runs; otherwise it waits up to 100 × 200 ms = 20 s for port 5080 to
        /// accept connections.
        /// </summary>
        public LinkSystemsTests(CloudFixture cloud)
        {
            _host = Program.CreateWebHostBuilder(new[] { "--urls", App }).Build();
            // The automatic update service's pass runs apart, so the start returns.
            Assert.True(_host.StartAsync().Wait(TimeSpan.FromSeconds(30)));
            // The IDisposable it returns is not kept, so the service keeps running after this test
            // for the classes that follow.
            cloud.Start();
        }

        public void Dispose()
        {
            _host.StopAsync().Wait();
            _host.Dispose();
        }

        /// <summary>
        /// Does not check the status; tests that expect 409 or read an HTML page call it directly.
        /// </summary>
        private async Task<(int status, string body)> Send(string method, string path, string json = null, string app = App)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), app + path);
            if (json != null)
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            using (HttpResponseMessage response = await _client.SendAsync(request))
                return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// These actions report failure inside a 200 body (success, messages), so a status other
        /// than 200 fails the test here.
        /// </summary>
        private async Task<JToken> Call(string method, string path, string json = null)
        {
            var (status, body) = await Send(method, path, json);
            Assert.Equal(200, status);
            return JToken.Parse(body);
        }

        /// <summary>
        /// Text of the first message; throws when the response has no messages array or it is
        /// empty.
        /// </summary>
        private static string Message(JToken response) => (string)response["messages"][0]["message"];

        [Fact]
        public async Task DownloadProductBringsProductAndFrameworkInstallersFromTheService()
        {
            // The four requests take different branches: a product by name and version, the .NET
            // Framework by its installer file name, SSMS by version and language, and a product
            // with no install process.
            JToken product = await Call("POST", "/api/LinkSystems/DownloadProduct", "{\"Product\":\"Contabilidad\",\"Version\":\"14.2.1\",\"ProductType\":\"Install\"}");
            JToken netFw = await Call("POST", "/api/LinkSystems/DownloadProduct", "{\"Product\":\"NET FRAMEWORK\",\"Version\":\"NET FRAMEWORK 4.6.1.EXE\"}");
            JToken ssms = await Call("POST", "/api/LinkSystems/DownloadProduct", "{\"Product\":\"SQL SERVER MANAGEMENT STUDIO\",\"Version\":\"SSMS-SETUP\",\"SQLLanguage\":\"ESN\"}");
            JToken other = await Call("POST", "/api/LinkSystems/DownloadProduct", "{\"Product\":\"Hoja\"}");

            Assert.True((bool)product["success"]);
            // Version 14.2.1 gives folder 14-2-1, with dots turned into dashes, and file name
            // suffix 1421, with dots removed.
            Assert.True(File.Exists(@"DescargasPelvefen\Actualizaciones/Contabilidad/14-2-1/cti_contabilidad_1421.zip"));
            Assert.True((bool)netFw["success"]);
            Assert.True(File.Exists(@"DescargasPelvefen\Actualizaciones/NET FRAMEWORK 4.6.1.EXE"));
            // The SSMS installer's folder comes from pelvefen's registry key.
            Assert.Equal("Ocurrio un error al validar el instalador de SSMS.", Message(ssms));
            Assert.Equal("El producto seleccionado no cuenta con proceso de instalación.", Message(other));
            // Recursive delete; it throws when the folder is missing, so at least one download
            // must have written it.
            Directory.Delete(@"DescargasPelvefen\Actualizaciones", true);
        }

        [Fact]
        public async Task InstallProcessRunsUpToTheInstallers()
        {
            // The instance and credentials name a SQL Server that does not exist here, so
            // installation cannot get past initialization.
            JToken product = await Call("POST", "/api/LinkSystems/InstallProcess", "{\"Product\":\"Contabilidad\",\"Version\":\"14.2.1\",\"InstallationType\":\"Servidor\",\"IpServer\":\"127.0.0.1\",\"Instance\":\"VELRILOR\",\"User\":\"sa\",\"Password\":\"Abcdef12$x\",\"ProductType\":\"Install\",\"ProgramsPath\":\"C:\\\\Velrilor\\\\Contabilidad\",\"EmpresasPath\":\"C:\\\\Velrilor\\\\Empresas\"}");
            JToken netFw = await Call("POST", "/api/LinkSystems/InstallProcess", "{\"Product\":\"NET FRAMEWORK\",\"Version\":\"NET FRAMEWORK 4.6.1.EXE\"}");
            JToken ssms = await Call("POST", "/api/LinkSystems/InstallProcess", "{\"Product\":\"SQL SERVER MANAGEMENT STUDIO\",\"Version\":\"SSMS-SETUP\",\"SQLLanguage\":\"ESN\"}");
            // The result is dropped; Call still requires the action to answer 200 before the SQL
            // Server install is requested.
            await Call("GET", "/api/BaseLineLocal/SQLVersions/Contabilidad");
            JToken sql = await Call("POST", "/api/LinkSystems/InstallProcess", "{\"Product\":\"SQL SERVER\",\"Version\":\"14.2.1\",\"SQLLanguage\":\"ESN\",\"SQLVersion\":\"SQL Server 2019\",\"InstallationType\":\"NoProducto\",\"Instance\":\"VELRILOR\",\"Password\":\"Abcdef12$x\"}");

            // The product's, Componentes' and SDK's packages come from the service before the installer runs.
            foreach (string package in new[] { "Contabilidad/14-2-1/cti_contabilidad_1421.zip", "Componentes/9-5-0/cti_componentes_950.zip", "SDK/17-1-0/cti_sdk_1710.zip" })
                Assert.Equal(File.ReadAllBytes(Directory.GetFiles(Path.Combine(DiagnosisTests.Repository, "stubs/BriteVexCloud/catalogue/blobs"), Path.GetFileName(package), SearchOption.AllDirectories)[0]), File.ReadAllBytes(@"DescargasPelvefen\Actualizaciones/" + package));
            // The packages have already been downloaded, so the failure comes after the download
            // step.
            Assert.StartsWith("Fallo al inicializar instalación de producto", Message(product));
            // The framework's and SSMS' folders come from pelvefen's registry key.
            Assert.False((bool)netFw["success"]);
            Assert.Equal("Ocurrio un error al validar el instalador de SSMS.", Message(ssms));
            // The SQL installer name is built from the version's year and the language: 2019 and
            // ESN give SQLEXPR2019_X64_ESN.EXE.
            Assert.True(File.Exists(@"DescargasPelvefen\Actualizaciones/SQLEXPR2019_X64_ESN.EXE"));
            // The last message is checked because earlier messages come before the engine install
            // fails.
            Assert.StartsWith("El motor de base de datos no se instalo correctamente", (string)sql["messages"].Last["message"]);
            Directory.Delete(@"DescargasPelvefen\Actualizaciones", true);
        }

        [Fact]
        public async Task UpdateProcessFindsNothingToUpdateOnEitherPath()
        {
            JToken product = await Call("POST", "/api/LinkSystems/UpdateProcess/", "{\"Product\":\"Contabilidad\",\"Version\":\"14.2.1\"}");
            JToken servicePack = await Call("POST", "/api/LinkSystems/UpdateProcess/", "{\"Product\":\"Contabilidad\",\"Version\":\"14.2.1.1\"}");

            Assert.Equal("Ocurrio un error al obtener la información de las actualizaciones", Message(product));
            Assert.True((bool)servicePack["success"]);
            Assert.Empty(servicePack["messages"]);
        }

        [Fact]
        public async Task DiagnosisAndPrerequisitesComeFromTheBaseLineActions()
        {
            JToken diagnosis = await Call("POST", "/api/LinkSystems/DiagnosticProcess", "{\"Product\":\"Contabilidad\",\"Version\":\"14.2.1\",\"InstallationType\":\"Local\",\"ProductType\":\"NoProducto\"}");
            // With IsSQLOnly set, the data still lists the .NET Framework installer among the
            // prerequisites.
            JToken prerequisites = await Call("POST", "/api/LinkSystems/ValidatePrerequisitesInstallationProduct", "{\"System\":\"Contabilidad\",\"Version\":\"14.2.1\",\"InstallationType\":\"Servidor\",\"Other\":\"SQL Server 2019\",\"IsSQLOnly\":true}");

            Assert.Contains(diagnosis["Value"]["BaseLineAdapter"], x => (string)x["Type"] == "Requisitos");
            Assert.True((bool)prerequisites["success"]);
            Assert.Contains("NET FRAMEWORK 4.6.1.EXE", (string)prerequisites["data"]);
        }

        /// <summary>
        /// "abc" fails the structure check; "Abcdef12;x" passes it but ';' is rejected; '$' is
        /// accepted. The last C# literal is Ab#cdef12\\x, and the JSON decodes it to Ab#cdef12\x,
        /// so '#' and a backslash are accepted.
        /// </summary>
        [Theory]
        [InlineData("abc", "El password no cumple con las caracteristicas requeridas")]
        [InlineData("Abcdef12;x", "El password contiene caracteres invalidos")]
        [InlineData("Abcdef12$x", null)]
        [InlineData("Ab#cdef12\\\\x", null)]
        public async Task SqlPasswordIsCheckedByStructureThenCharacters(string password, string message)
        {
            // The password is inserted into the JSON as written, so InlineData values must already
            // be JSON-escaped.
            JToken response = await Call("POST", "/api/LinkSystems/ValidateSQLPassword", "{\"Password\":\"" + password + "\"}");

            Assert.Equal(message == null, (bool)response["success"]);
            // FirstOrDefault yields null on an empty messages array, which matches the success
            // cases.
            Assert.Equal(message, (string)response["messages"].FirstOrDefault()?["message"]);
        }

        [Fact]
        public async Task SqlConnectionFailsWithoutSqlServer()
        {
            // This action answers a bare JSON boolean, which the cast reads directly.
            Assert.False((bool)await Call("POST", "/api/LinkSystems/CheckSQLConnection/", "{\"IpServer\":\"127.0.0.1\",\"Instance\":\"VELRILOR\",\"User\":\"sa\",\"Password\":\"x\",\"Product\":\"Contabilidad\",\"Data\":\"false\"}"));
            // A check that throws (here on a request without parameters) reports no connection.
            Assert.False((bool)await Call("POST", "/api/BaseLineLocal/CheckSQLConnection", "null"));
        }

        [Fact]
        public async Task ServerChecksAskTheOtherInstance()
        {
            // A second host on another loopback address can share port 5000 with the one on
            // 127.0.0.5.
            IWebHost server = Program.CreateWebHostBuilder(new[] { "--urls", "http://127.0.0.6:5000" }).Build();
            await server.StartAsync();
            try
            {
                JToken servicePack = await Call("GET", "/api/LinkSystems/ValidateServerSPProduct/?product=Contabilidad&version=14.2.1&spVersion=14.2.1.1&ServerIp=127.0.0.6");
                JToken product = await Call("POST", "/api/LinkSystems/ValidateServerLorlerelProduct/", "{\"version\":\"14.2.1.1\",\"ip\":\"127.0.0.6\",\"product\":\"Contabilidad\",\"product_title\":\"BriteVex Contabilidad\",\"action\":\"instalacion\"}");
                JToken silent = await Call("POST", "/api/LinkSystems/ValidateServerLorlerelProduct/", "{\"version\":\"14.2.1\",\"ip\":\"127.0.0.7\",\"product\":\"Contabilidad\",\"product_title\":\"BriteVex Contabilidad\",\"action\":\"instalacion\"}");

                Assert.Equal("Ocurrio un error al validar si se encuentra instalado el service pack en el servidor.", Message(servicePack));
                // The type in the message is empty (", y no coincide") because the other instance
                // reports no installed product type.
                Assert.Equal("El elemento BriteVex Contabilidad que se ha seleccionado para la instalación se encuentra instalado como tipo , y no coincide con el tipo de estación que se ha seleccionado (127.0.0.6).", Message(product));
                Assert.Contains("“http://127.0.0.7:5000/Diagnosticador/GetSystemProductVersion”", Message(silent));
            }
            finally
            {
                await server.StopAsync();
            }
        }

        [Fact]
        public async Task UpdaterPageFlowAnswersAtEachStep()
        {
            var (status, page) = await Send("GET", "/Home/BuscaActualizaciones");

            Assert.Equal(200, status);
            Assert.Contains("id=\"btnInstallUpdater\"", page);
            Assert.Contains("checkUpdater = function", page);
            // The updater is not installed, so this answers 200 with false and each later step
            // answers 409.
            Assert.Equal((200, "false"), await Send("GET", "/api/BaseLineLocal/CheckUpdaterIsInstalled"));
            // The .NET release, pelvefen's folder and the Run key live in the registry.
            Assert.Equal(409, (await Send("GET", "/api/BaseLineLocal/CheckNetFrameworkInstallerForUpdater")).status);
            Assert.Equal((409, "false"), await Send("GET", "/api/BaseLineLocal/DownloadNetFrameworkForUpdater"));
            Assert.Equal(409, (await Send("GET", "/api/BaseLineLocal/InstallNetFrameworkForUpdater")).status);
            Assert.Equal((409, "false"), await Send("GET", "/api/BaseLineLocal/InstallUpdater"));
            Assert.Equal((409, "false"), await Send("GET", "/api/BaseLineLocal/OpenUpdater"));
        }

        [Fact]
        public async Task SqlWizardOfTheActualizadorPageCallsRoutesTheControllerServes()
        {
            // The page is read before the local store is deleted, so only the API calls below run
            // on the fresh store.
            var (_, page) = await Send("GET", "/Actualizador/Actualizador");

            // On a fresh local store the versions come with the last version's baseline; the page
            // sends back the option text, which for the recommended version carries its legend.
            new BritevexDiagnosticContext().Database.EnsureDeleted();
            // Each page assertion checks that the script builds a route that the following call
            // then uses.
            Assert.Contains("SQLVersions/\" + productSelected.Product,", page);
            JToken versions = JToken.Parse((await Send("GET", "/api/BaseLineLocal/SQLVersions/Contabilidad")).body);
            // Escaped because the recommended name holds spaces and the legend text and goes into
            // a path segment.
            string recommended = Uri.EscapeDataString((string)versions[0]["Name"]);
            // Only the first 20 characters of the legend are compared; Substring throws if the
            // resource is shorter.
            Assert.StartsWith("SQL Server 2019 " + Resource.Recommended.Substring(0, 20), (string)versions[0]["Name"]);
            Assert.Equal("SQL Server 2017", (string)versions[1]["Name"]);
            Assert.Contains("SQLInstallerName/\" + $(\"#SQLlang :selected\").val() + \"/\" + $(\"#SQLver :selected\").text() + \"/\" + productSelected.Product,", page);
            Assert.Equal((200, "\"SQLEXPR2019_X64_ESN.EXE\""), await Send("GET", "/api/BaseLineLocal/SQLInstallerName/ESN/" + recommended + "/Contabilidad"));
            Assert.Contains("CheckSQLInstallerForNoProduct/\" + $(\"#SQLlang :selected\").val() + \"/\" + $(\"#SQLver :selected\").text(),", page);
            Assert.Equal(200, (await Send("POST", "/api/BaseLineLocal/DownloadSQLInstallerForNoProduct/Contabilidad/14.2.1/NoProducto/ESN/" + recommended)).status);
            // Answers true only after the download in the previous request, so the order of the
            // two calls matters.
            Assert.Equal((200, "true"), await Send("POST", "/api/BaseLineLocal/CheckSQLInstallerForNoProduct/ESN/" + recommended));
            Assert.Contains("InstallSQLForNoProduct\",\n", page);
            var (status, install) = await Send("POST", "/api/BaseLineLocal/InstallSQLForNoProduct", "{\"ProductName\":\"Contabilidad\",\"ProductVersion\":\"14.2.1\",\"InstallType\":\"NoProducto\",\"Instance\":\"VELRILOR\",\"Password\":\"Abcdef12$x\",\"SQLLanguage\":\"ESN\",\"SQLVersion\":\"SQL Server 2019\"}");
            // There is no SQL Server to install onto, so the action answers 409 with the failure
            // text as the body.
            Assert.Equal(409, status);
            Assert.StartsWith("El motor de base de datos no se instalo correctamente", install);
            Directory.Delete(@"DescargasPelvefen\Actualizaciones", true);
        }

        [Fact]
        public async Task AutomaticUpdateServiceRunsBesideTheRequests()
        {
            // UpdateServices is registered as a hosted service, and the page request after it
            // shows that requests are still answered.
            Assert.Contains(_host.Services.GetServices<IHostedService>(), x => x.GetType().Name == "UpdateServices");
            Assert.Equal(200, (await Send("GET", "/Home/BuscaActualizaciones")).status);
        }
    }
}
