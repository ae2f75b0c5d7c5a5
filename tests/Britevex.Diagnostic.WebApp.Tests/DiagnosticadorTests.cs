/*
 * Calls the Diagnosticador, Instalador and Actualizador controllers through the in-memory host,
 * and checks their answers against this machine's own data and against whether the service
 * replacement is running. The constructor stops the replacement before each test, so by default
 * remote calls find nothing listening. Tests that need the replacement wrap their calls in using
 * (_cloud.Start()), and disposing it stops the replacement again. The helpers send requests from
 * loopback addresses with no cookies, and Get requires status 200 before it parses JSON.
 */
using Britevex.Diagnostic.Common.Computer;
using Britevex.Diagnostic.Tracking;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Britevex.Diagnostic.WebApp.Tests
{
    /// <summary>
    /// Jobs of the Diagnosticador, Instalador and Actualizador pages through the app's own host, on
    /// a machine with no product installed. The remote service replacement (BriteVexCloud, built
    /// with the solution) runs on the address appsettings.json names only inside the tests that
    /// start it; otherwise nothing answers there.
    /// </summary>
    [Collection("Cloud")]
    public class DiagnosticadorTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;
        private readonly CloudFixture _cloud;

        public DiagnosticadorTests(WebApplicationFactory<Program> factory, CloudFixture cloud)
        {
            _factory = factory;
            _cloud = cloud;
            // xUnit builds a new instance for every test, so Stop runs before each one; it does
            // nothing when the replacement is already stopped.
            _cloud.Stop();
        }

        /// <summary>
        /// There is no cookie container, so each request starts without session state.
        /// </summary>
        private Task<(int status, string body)> Send(string method, string path, string json = null) => _factory.Send(method, path, json);

        private async Task<JToken> Get(string path)
        {
            var (status, body) = await Send("GET", path);
            Assert.Equal(200, status);
            return JToken.Parse(body);
        }

        [Fact]
        public async Task InstaladorIndexRendersMachineDataPartialsAndScript()
        {
            var (status, body) = await Send("GET", "/Instalador/Index");
            var (scriptStatus, script) = await Send("GET", "/js/instalador.js");

            Assert.Equal(200, status);
            // The page must render this machine's host name, a partial's text and the installer
            // script, and the script must call GetEndUserDatas.
            Assert.Contains("<dd id=\"dataHostName\">" + Dns.GetHostName() + "</dd>", body);
            Assert.Contains("<span class=\"Desc\">FnBAssistance</span>", body);
            Assert.Contains("<script src=\"/js/instalador.js\"></script>", body);
            Assert.Contains("var controller = {", body);
            Assert.Equal(200, scriptStatus);
            Assert.Contains("model.get('/Diagnosticador/GetEndUserDatas'", script);
        }

        [Fact]
        public async Task ComputerDataIsThisMachinesAndWindowsVersionIsRefused()
        {
            JToken data = await Get("/Diagnosticador/GetComputerData");
            var (_, validWindows) = await Send("POST", "/Diagnosticador/ValidWindowsVersion");

            Assert.Equal(Dns.GetHostName(), (string)data["HostName"]);
            Assert.Equal(ComputerUtil.GetComputerID(), (string)data["dataUUID"]);
            // WindowsVersion must equal the runtime's OS description, and ValidWindowsVersion
            // answers false.
            Assert.Equal(RuntimeInformation.OSDescription, (string)data["WindowsVersion"]);
            Assert.Equal("false", validWindows);
        }

        [Fact]
        public async Task PagesTrackTheirEventsUnderTheirOwnNames()
        {
            foreach (var (path, name) in new[] { ("/Instalador/Index", "StartApp"), ("/Diagnosticador/Diagnosticador", "DiagnosticResult"), ("/Diagnosticador/GetComputerData", "ComputerData") })
            {
                // Counting rows before and after in the shared tracking store keeps this check
                // independent of rows left by earlier tests. Each request must add exactly one row
                // under its own name.
                int before = TrackingUtil.GetAll().Count(x => x.Title == name);
                Assert.Equal(200, (await Send("GET", path)).status);
                Assert.Equal(before + 1, TrackingUtil.GetAll().Count(x => x.Title == name));
            }
        }

        [Fact]
        public async Task InternetStatusFollowsTheRemoteService()
        {
            // While the replacement is stopped the status is No. While it runs the status is Si,
            // and leaving the using block stops it again.
            Assert.Equal("No", (string)await Get("/Diagnosticador/GetInternetConnectionStatus"));
            using (_cloud.Start())
            {
                Assert.Equal("Si", (string)await Get("/Diagnosticador/GetInternetConnectionStatus"));
            }
        }

        [Fact]
        public async Task NoProductInstalledIsReportedEverywhere()
        {
            // With no product installed, every product list is empty and GetSystemNoProduct lists
            // six systems in a fixed order. A system's version is empty and its install type is No
            // Instalado.
            Assert.Empty(await Get("/Diagnosticador/GetSystemProduct"));
            Assert.Equal(new[] { "Contabilidad", "Bancos", "Comercial", "ComercialStartPro", "Nominas", "FacturaElectronica" },
                ((JArray)await Get("/Diagnosticador/GetSystemNoProduct")).Select(x => (string)x["Description"]));
            Assert.Empty(await Get("/Diagnosticador/GetSystemProductVersion"));
            Assert.Empty((await Get("/Diagnosticador/GetProductsInstalled"))["SystemListResult"]);
            Assert.Equal("{\"Version\":\"\",\"InstallType\":\"No Instalado\"}", (await Get("/Diagnosticador/GetVersionAndInstallType?system=Contabilidad")).ToString(Newtonsoft.Json.Formatting.None));
            Assert.False((bool)(await Get("/Diagnosticador/GetADDData?system=Contabilidad"))["success"]);
        }

        [Fact]
        public async Task AllVersionsComeNewestFirstFromTheService()
        {
            // Without the service the list is empty rather than an error. With the service,
            // versions arrive ordered by Index from 1421 down, and the third one belongs to
            // Nominas.
            Assert.Empty(await Get("/Diagnosticador/GetAllVersion?Type=Update"));
            using (_cloud.Start())
            {
                JToken versions = await Get("/Diagnosticador/GetAllVersion?Type=Update");

                Assert.Equal(new[] { "1421", "1410", "1350" }, versions.Select(x => (string)x["Index"]));
                Assert.Equal("Nominas", (string)versions[2]["Name"]);
            }
        }

        [Fact]
        public async Task RemoteChecksAskTheOtherInstance()
        {
            IWebHost server = Program.CreateWebHostBuilder(new[] { "--urls", "http://127.0.0.2:5000" }).Build();
            await server.StartAsync();
            try
            {
                JToken sdk = await Get("/Diagnosticador/ValidateSKDRemoteLocation?ipSDK=127.0.0.2");
                JToken comercialSP = await Get("/Diagnosticador/ValidateComercialSPRemoteLocation?ipTerminal=127.0.0.2&versionComercialSP=5.1.0");
                JToken silent = await Get("/Diagnosticador/ValidateSKDRemoteLocation?ipSDK=127.0.0.3");

                Assert.Equal("La ruta del SDK en el equipo local es: 127.0.0.2", (string)sdk["messages"][0]["message"]);
                Assert.False((bool)comercialSP["success"]);
                Assert.StartsWith("Ingrese la ruta del procesamiento", (string)comercialSP["messages"][0]["message"]);
                Assert.False((bool)silent["success"]);
                Assert.Contains("“http://127.0.0.3:5000/Diagnosticador/GetSystemProductVersion”", (string)silent["messages"][0]["message"]);
                Assert.True((bool)(await Get("/Diagnosticador/ValidateSKDRemoteLocation?ipSDK=localhost"))["success"]);
            }
            finally
            {
                // Stopping the instance in finally frees the address even when an assertion fails.
                await server.StopAsync();
            }
        }

        [Fact]
        public async Task EndUserDataAndPostalCodesComeFromTheService()
        {
            using (_cloud.Start())
            {
                // The email and the postal code 06700 are looked up in the replacement's data.
                // ExportUserData answers with the path of a file it wrote, and that file's folder
                // is deleted at the end.
                JToken byEmail = await Get("/Diagnosticador/GetEndUserDataWithEmail?email=contacto@papeleria-esperanza.example&ID=");
                JToken cp = await Get("/Diagnosticador/GetCPDatas?Codigo=06700");
                var (_, export) = await Send("GET", "/Diagnosticador/ExportUserData");

                Assert.Equal("PES010101AB1", (string)byEmail["RFC"]);
                Assert.Equal("Cuauhtémoc", (string)cp["data"]["Municipio"]);
                Assert.StartsWith("ID,ComputerID,Nombre,RFC", File.ReadAllText(export));
                Assert.False((bool)await Get("/Diagnosticador/ValidExportAccess"));
                // Export access is refused here, and an unknown postal code gives success false
                // rather than a failed request.
                Assert.False((bool)(await Get("/Diagnosticador/GetCPDatas?Codigo=99999"))["success"]);
                Directory.Delete(Path.GetDirectoryName(export), true);
            }
        }

        [Fact]
        public async Task EndUserDataFailsWhenTheServiceDoesNotAnswer()
        {
            var (status, _) = await Send("GET", "/Diagnosticador/GetEndUserDatas");

            // Without the service, GetEndUserDatas answers 409, while GetCPDatas still answers 200
            // with success false.
            Assert.Equal(409, status);
            Assert.False((bool)(await Get("/Diagnosticador/GetCPDatas?Codigo=06700"))["success"]);
        }

        [Fact]
        public async Task InteractiveUpdateDownloadsChecksAndUnpacksUntilTheInstallerRuns()
        {
            // The same update description is sent alone to Diagnose and wrapped in UpdateResult
            // for DownloadUpdate and Update.
            const string update = "{\"Producto\":\"Contabilidad\",\"VersionActualizable\":\"14.2.1\",\"gl_versionUpdate\":\"14.2.1\",\"TipoInstalacion\":\"Servidor\"}";
            var (pageStatus, page) = await Send("GET", "/Actualizador/Actualizador");
            Assert.Equal(200, pageStatus);
            Assert.Contains("/Actualizador/GetProductVersions", page);
            Assert.Empty(await Get("/Actualizador/GetProductVersions?type="));
            // Before the replacement runs, the download answers 500.
            Assert.Equal(500, (await Send("POST", "/Actualizador/DownloadUpdate", "{\"UpdateResult\":[" + update + "]}")).status);

            using (_cloud.Start())
            {
                // Diagnose reports the update as not downloaded at first and Ok after
                // DownloadUpdate, so the download state persists between calls.
                Assert.Equal((200, "\"La actualización 14.2.1 de Contabilidad no se ha descargado.\""), await Send("POST", "/Actualizador/Diagnose", update));
                Assert.Equal((200, "\"Ok\""), await Send("POST", "/Actualizador/DownloadUpdate", "{\"UpdateResult\":[" + update + "]}"));
                Assert.Equal((200, "\"Ok\""), await Send("POST", "/Actualizador/Diagnose", update));

                var (status, body) = await Send("POST", "/Actualizador/Update", "{\"UpdateResult\":[" + update + "]}");
                // Update returns one wrapper for each update, with the temporary folder its
                // package was unpacked into.
                JToken wrapper = JToken.Parse(body)["InstallerProductWrappers"][0];
                Assert.Equal(200, status);
                // The installers the version's baseline lists, in its order, each in the package.
                JToken baseline = JToken.Parse(File.ReadAllText(Path.Combine(DiagnosisTests.Repository, "stubs/BriteVexCloud/catalogue/baselines/82f9be81-340a-4ff2-9d10-dd966c605b6f.json")));
                // The installer ids must match the baseline file in both content and order.
                Assert.Equal(baseline["InstallerProduct"].Select(x => (string)x["ID"]), wrapper["InstallerProducts"].Select(x => (string)x["ID"]));
                // Installer names may hold the <@arquitecture> placeholder, which is replaced here
                // by x64 to find the unpacked file.
                Assert.All(wrapper["InstallerProducts"], x => Assert.True(File.Exists(Path.Combine((string)wrapper["StrTempPath"], ((string)x["InstallerName"]).Replace("<@arquitecture>", "x64")))));
                Assert.Equal("Servidor", (string)wrapper["InstallationType"]);
                Directory.Delete((string)wrapper["StrTempPath"], true);
            }

            // With the service stopped and no product installed, no system is in use or installed
            // as a server. Installing an individual update and repairing after an update both
            // answer 500, while CompleteInstallation still answers Ok.
            Assert.Equal((200, "false"), await Send("POST", "/Actualizador/IsSystemInUse", "\"Contabilidad\""));
            Assert.Equal((200, "false"), await Send("POST", "/Actualizador/IsServerInstallation", "\"Contabilidad\""));
            Assert.Equal(500, (await Send("POST", "/Actualizador/InstallIndividualUpdate", "{\"InstallerProducts\":[{\"InstallerName\":\"setup.exe\"}],\"Index\":0,\"StrTempPath\":\"" + Path.GetTempPath() + "\",\"System\":\"Contabilidad\",\"Version\":\"14.1.0\"}")).status);
            Assert.Equal(500, (await Send("POST", "/Actualizador/DiagnoseAndRepairAfterUpdate", "{\"gl_system\":\"Contabilidad\",\"gl_versionUpdate\":\"14.1.0\"}")).status);
            Assert.Equal((200, "\"Ok\""), await Send("POST", "/Actualizador/CompleteInstallation", "{\"System\":\"Contabilidad\"}"));
            // The path is relative to the working directory; this removes what the test
            // downloaded.
            Directory.Delete("DescargasPelvefen\\Actualizaciones", true);
        }
    }
}
