/*
 * Checks the install-side endpoints of the baseline API and the Scheduler through the in-memory
 * host while the service replacement runs. Every request carries a body, which is empty when none
 * is given, and no cookies. Installer files under DescargasPelvefen are deleted first so that each
 * download really fetches them.
 */
using Britevex.Diagnostic.WebApp.Properties;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Britevex.Diagnostic.WebApp.Tests
{
    /// <summary>
    /// SQL checks, downloads and installs, download settings, end-user data and schedules of
    /// api/BaseLineLocal and Scheduler, with the BriteVexCloud replacement on the port of the app's
    /// appsettings.json (5080) and the pelvefen folder the installer creates.
    /// </summary>
    [Collection("Cloud")]
    public class InstallTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;

        public InstallTests(CloudFixture cloud, WebApplicationFactory<Program> factory)
        {
            // Start runs for each test and returns at once when the replacement is already
            // running.
            cloud.Start();
            _factory = factory;
        }

        /// <summary>
        /// json ?? "" sends an empty body rather than none, so a JSON content type goes with every
        /// request.
        /// </summary>
        private Task<(int status, string body)> Send(string method, string path, string json = null) => _factory.Send(method, path, json ?? "");

        [Fact]
        public async Task SqlPasswordMustFollowThePolicyAndHaveNoBreakingCharacters()
        {
            // The password travels in the route with a trailing slash: abc12345 is refused and
            // Abc12345x is accepted. The character check takes the password as a JSON string, and
            // one with a space gives false.
            Assert.Equal((200, "false"), await Send("POST", "/api/BaseLineLocal/CheckPassword/abc12345/"));
            Assert.Equal((200, "true"), await Send("POST", "/api/BaseLineLocal/CheckPassword/Abc12345x/"));
            Assert.Equal((200, "false"), await Send("POST", "/api/BaseLineLocal/ValidCharacterInPassword", "\"Abc 12345x\""));
        }

        [Fact]
        public async Task ProductInstallerArrivesFromTheServiceAndIsCheckedByItsHash()
        {
            string installer = Path.Combine(@"DescargasPelvefen\Actualizaciones", "contabilidad", "14-1-0", "cti_contabilidad_1410.zip");
            if (File.Exists(installer))
                File.Delete(installer);

            Assert.Equal(200, (await Send("POST", "/api/BaseLineLocal/DownloadProductInstaller/contabilidad/14.1.0/Servidor")).status);
            Assert.Contains("\"data\":true", (await Send("GET", "/api/BaseLineLocal/ExistsInstaller?System=contabilidad&Version=14.1.0")).body);
            Assert.Equal("true", (await Send("POST", "/api/BaseLineLocal/CheckInstaller/Contabilidad/14.1.0")).body);

            File.AppendAllText(installer, "x");
            // Appending one byte changes the file's hash, so CheckInstaller turns false even
            // though the file still exists.
            Assert.Equal("false", (await Send("POST", "/api/BaseLineLocal/CheckInstaller/Contabilidad/14.1.0")).body);
        }

        [Fact]
        public async Task NetFrameworkRedistributableArrivesFromTheService()
        {
            string installer = Path.Combine(@"DescargasPelvefen\Actualizaciones", "NET FRAMEWORK 4.6.1.EXE");
            if (File.Exists(installer))
                File.Delete(installer);

            // The route carries the system, version, install type and the installer's file name,
            // spaces included, and the file lands directly under Actualizaciones.
            Assert.Equal(200, (await Send("POST", "/api/BaseLineLocal/DownloadNetFwInstallerForNoProduct/Nominas/13.5.0/Servidor/NET FRAMEWORK 4.6.1.EXE")).status);
            Assert.Equal("true", (await Send("POST", "/api/BaseLineLocal/CheckNetFwInstallerForNoProduct/NET FRAMEWORK 4.6.1.EXE")).body);
        }

        [Fact]
        public async Task ErrorsOfTheCoreReachTheCaller()
        {
            // Comercial Start/Pro is not installed here: its connection data can't be read.
            Assert.NotEqual("\"\"", (await Send("POST", "/api/BaseLineLocal/CheckAccessDB")).body);
            // An unknown version makes ProductInstallers answer with the component-list error from
            // the resources, serialized as a JSON string.
            Assert.Equal("\"" + Resource.msgGetComponentListError + "\"", (await Send("POST", "/api/BaseLineLocal/ProductInstallers", "{\"System\":\"Contabilidad\",\"Version\":\"9.9.9\",\"TypeToInstall\":\"Servidor\"}")).body);
        }

        [Fact]
        public async Task UnknownSystemHasNoInstaller()
        {
            var (status, body) = await Send("POST", "/api/BaseLineLocal/InstallProduct", "{\"System\":\"Desconocido\",\"Version\":\"1.0.0\",\"InstallProduct\":[]}");

            // An unknown system answers 409 with the plain installation-failure message.
            Assert.Equal((409, Resource.msgProductInstallationFail), (status, body));
        }

        [Fact]
        public async Task DownloadSettingAndScheduleAreSavedAndReadBack()
        {
            await Send("POST", "/api/BaseLineLocal/SaveDownloadSettings", "{\"Installed\":0,\"DownloadMode\":\"automatica\",\"Product\":\"Bancos\"}");
            // The saved setting must come back verbatim within GetDownloadMode's answer.
            Assert.Contains("{\"Installed\":0,\"DownloadMode\":\"automatica\",\"Product\":\"Bancos\"}", (await Send("GET", "/api/BaseLineLocal/GetDownloadMode/")).body);

            // A fresh system id keeps this schedule apart from entries left by other runs.
            string system = Guid.NewGuid().ToString();
            await Send("POST", "/Scheduler/SaveScheduler", "{\"System\":\"" + system + "\",\"ITimeMie\":\"08:30\",\"IActiveMie\":true}");
            string scheduler = (await Send("GET", "/Scheduler/GetScheduler?system=" + system)).body;

            // ITimeMie 08:30 with IActiveMie true becomes an active entry with Action 2, Day 3 and
            // Hour 08:30. An empty body answers 409.
            Assert.Contains("{\"Action\":2,\"Day\":3,\"Hour\":\"08:30\",\"SystemId\":\"" + system + "\"", scheduler);
            Assert.Matches("\"Action\":2,\"Day\":3,[^}]*\"Active\":true", scheduler);
            Assert.Equal(409, (await Send("POST", "/Scheduler/SaveScheduler", "")).status);
        }

        [Fact]
        public async Task EndUserDataIsStoredByTheService()
        {
            string computer = Guid.NewGuid().ToString();
            // The saved data is read back directly from the replacement on port 5080, using the
            // random computer id.
            Assert.Equal("true", (await Send("POST", "/api/BaseLineLocal/SaveEndUserDatas", "{\"AllData\":{\"ComputerID\":\"" + computer + "\",\"Nombre\":\"Cliente\",\"RFC\":\"PRU010101AB1\",\"CP\":\"06700\"}}")).body);

            using (var client = new HttpClient())
                Assert.Contains(":\"Cliente\"", await client.GetStringAsync("http://127.0.0.1:5080/api/GetEndUserDatas/" + computer));
        }

        [Fact]
        public async Task DisplayLanguageMustBeAKnownCulture()
        {
            try
            {
                // An unknown culture name answers 500, and a known one is echoed back as a JSON
                // string.
                Assert.Equal(500, (await Send("GET", "/api/BaseLineLocal/ChangeDisplayLanguage/xx-Nowhere")).status);
                Assert.Equal((200, "\"es-MX\""), await Send("GET", "/api/BaseLineLocal/ChangeDisplayLanguage/es-MX"));
            }
            finally
            {
                // The app's language is the process's: the later tests get the machine's again.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = null;
            }
        }

        [Fact]
        public async Task ConnectorWithoutLocalPackageHasANewVersion()
        {
            // With no local connector package, a newer connector version is reported.
            Assert.Equal((200, "true"), await Send("GET", "/api/BaseLineLocal/ExistsNewConectorVersion"));
        }
    }
}
