/*
 * Integration tests that drive the web app's own host through the shared factory and check page
 * rendering, saving and reading back product update settings, the update log report, the IP
 * filter, where static files are served from, and refusal of DELETE. Every request goes through
 * Send, which fixes the server-side address. Callers pick the remote address, so only the filter
 * test needs to change it. The other tests use the loopback default and rely on it being let
 * through with status 200.
 */
using Britevex.Diagnostic.Core.Scheduler;
using Britevex.Diagnostic.Schema.Params_Results;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Britevex.Diagnostic.WebApp.Tests
{
    /// <summary>
    /// Requests go through the app's own host; each one sets the connection addresses that the IP
    /// filter reads (the server's own address is 10.0.0.5).
    /// </summary>
    [Collection("Cloud")]
    public class WebAppTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;

        public WebAppTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        private Task<(int status, string body)> Send(string method, string path, string remoteIp = "127.0.0.1", string json = null) => _factory.Send(method, path, json, remoteIp, "10.0.0.5");

        [Fact]
        public async Task ActualizacionesPageRendersWithLayoutAndResourceText()
        {
            var (status, body) = await Send("GET", "/Actualizaciones/Actualizaciones");

            Assert.Equal(200, status);
            // Only the start of the title is matched, so the rest of the page title does not have
            // to match byte for byte.
            Assert.Contains("<title>Actualizaciones Autom", body);
            Assert.Contains("<h2>Actualizaciones disponibles</h2>", body);
            Assert.Contains("/Actualizaciones/SaveConfigurationProduct", body);
        }

        [Fact]
        public async Task SavedConfigurationIsReadBack()
        {
            // The saved product lists its fields in the order day, userId, hour.
            var (saveStatus, saved) = await Send("POST", "/Actualizaciones/SaveConfigurationProduct", json:
                "{\"products\":[{\"productDescription\":\"Bancos\",\"day\":\"5\",\"userId\":\"7\",\"hour\":\"09:30\"}]}");
            var (_, read) = await Send("GET", "/Actualizaciones/GetConfigurationProduct");

            Assert.Equal((200, "true"), (saveStatus, saved));
            // The read-back JSON lists day, hour, userId. The expected string follows the order in
            // which the response is serialized, not the order of the posted body.
            Assert.Equal("[{\"productDescription\":\"Bancos\",\"day\":\"5\",\"hour\":\"09:30\",\"userId\":\"7\"}]", read);
        }

        [Fact]
        public async Task LogReportReturnsWhatWasLogged()
        {
            // A fresh GUID makes the text unique, so the Contains check below can only match the
            // entry written by this run.
            string text = "Actualización " + Guid.NewGuid();
            var register = new GetLogUpdateRegisterResult { horaInicial = DateTime.Now, text = text, resultado = "Falló la actualización del producto.", horaFinal = DateTime.Now };
            register.details.Add("detalle");
            // The entry is written straight through the update manager, not over HTTP. The report
            // endpoint must then read the same log that this manager writes.
            new AutomaticUpdateManager().addRegisterToLog(register);

            var (status, body) = await Send("GET", "/Actualizaciones/GetUpdatesLogReport");

            Assert.Equal(200, status);
            // The fields text, resultado and details must appear next to each other and in this
            // order in the response for the substring to match.
            Assert.Contains("\"text\":\"" + text + "\",\"resultado\":\"Falló la actualización del producto.\",\"details\":[\"detalle\"]", body);
        }

        [Theory]
        [InlineData("192.168.1.20", 401)]
        [InlineData("10.0.0.5", 200)]
        public async Task FilterRefusesRemoteCallersButNotTheServersOwnAddress(string remoteIp, int expected)
        {
            var (status, _) = await Send("GET", "/Help/Help", remoteIp);

            Assert.Equal(expected, status);
        }

        [Fact]
        public async Task StaticFilesAreServedFromBesideTheDllWhateverTheContentRoot()
        {
            // The web root must be the wwwroot folder beside the test binaries, whatever content
            // root the factory picked.
            Assert.Equal(Path.Combine(AppContext.BaseDirectory, "wwwroot"), _factory.Services.GetRequiredService<IWebHostEnvironment>().WebRootPath);
            foreach (string image in new[] { "product_cmprf_logof.svg", "product_ecq_logof.svg", "product_logoc_britevex.png", "product_prm128_logof.png", "product_rst_logof.png", "sw_cndmp_logof.png", "sw_hsp_logof.png", "sw_presysalud_logof.png", "sw_ras_logof.png" })
                Assert.Equal(200, (await Send("GET", "/Images/ProductLorlerel/" + image)).status);
        }

        [Fact]
        public async Task DeleteIsRefusedByTheMiddleware()
        {
            var (status, body) = await Send("DELETE", "/Actualizaciones/GetConfigurationProduct");

            // Both the status code and the body text are fixed; the body is exactly "Method Not
            // Allowed".
            Assert.Equal((405, "Method Not Allowed"), (status, body));
        }
    }
}
