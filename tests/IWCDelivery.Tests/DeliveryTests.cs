/*
 * xUnit tests that post JSON to the hosted Delivery service's SendEmail and BuildPDF routes and
 * check the status code and JSON body. The class's tests share one DeliveryHostFixture, so they
 * share one host process and its captured-mail queue. The successful SendEmail case also inspects
 * what the fake SMTP server received.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Text.Json;
using Xunit;

namespace IWCDelivery.Tests
{
    /// <summary>The Delivery service's jobs over HTTP, hosted by the example under Mono.</summary>
    public class DeliveryTests : IClassFixture<DeliveryHostFixture>
    {
        /// <summary>
        /// Used both as the route's company id and as guidDocument in the company-check test.
        /// </summary>
        private const string Company = "0f8fad5b-d9cb-469f-a165-70867728950e";
        private readonly DeliveryHostFixture _host;

        public DeliveryTests(DeliveryHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public async Task SendEmail_SendsTheMessageThroughSmtp()
        {
            // Single quotes keep the JSON readable in the literal and are swapped for double
            // quotes before sending. The AUTH credentials come from emailConfiguration.
            var response = await _host.Post("SendEmail/Local", "{'from':'ana@example.com','to':'luis@example.com','subject':'Factura 15','body':'<p>Adjunto</p>','emailConfiguration':{'userName':'ana@example.com','password':'clave'}}".Replace('\'', '"'));

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("{\"result\":true,\"msg\":\"Correo enviado\"}", await response.Content.ReadAsStringAsync());
            // Single throws on zero or several matches. Because the queue is shared by every test
            // in the class, the subject picks out this test's message.
            string mail = _host.Mail.Single(m => m.Contains("Subject: Factura 15"));
            // The leading space is the empty identity field of AUTH PLAIN, whose separating NUL
            // became a space.
            Assert.Contains(" ana@example.com clave", mail);
            Assert.Contains("To: luis@example.com", mail);
        }

        /// <summary>
        /// "otro" is not a provider in the generated config, which defines only "Local", and the
        /// one-character password "c" is refused. In the second row the internal message carries a
        /// "SendEmail - " prefix that clientMessage lacks.
        /// </summary>
        [Theory]
        [InlineData("otro", "clave", "Es requerido un dominio existente en la configuración del ADD", "Es requerido un dominio existente en la configuración del ADD")]
        [InlineData("Local", "c", "SendEmail - Se requiere un usuario y contraseña válidos para el envío de correos", "Se requiere un usuario y contraseña válidos para el envío de correos")]
        public async Task SendEmail_RejectsUnknownDomainAndShortPassword(string domain, string password, string message, string clientMessage)
        {
            var response = await _host.Post("SendEmail/" + domain, ("{'from':'ana@example.com','to':'luis@example.com','emailConfiguration':{'userName':'ana@example.com','password':'" + password + "'}}").Replace('\'', '"'));

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            var body = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
            Assert.Equal(message, body.GetProperty("message").GetString());
            Assert.Equal(clientMessage, body.GetProperty("clientMessage").GetString());
        }

        [Fact]
        public async Task BuildPDF_RejectsAnInvalidGuid()
        {
            // "12345" does not parse as a GUID, so the request fails before any company lookup.
            var response = await _host.Post("BuildPDF/12345", "{\"tipoDocumentFDD\":\"Comprobante\",\"outputFileName\":\"doc\"}", "CONTABILIDAD");

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            var body = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
            // Code 1 marks the GUID rejection, unlike code 0 for the company check below.
            Assert.Equal(1, body.GetProperty("code").GetInt32());
            Assert.Equal("El GUID es inválido", body.GetProperty("clientMessage").GetString());
        }

        // No SQL Server here: the company check comes before the DeliveryType header is read, its
        // connection fails, existsCompany answers false and the service reports an unregistered company.
        [Fact]
        public async Task BuildPDF_EndsAtTheCompanyCheckWithoutSqlServer()
        {
            // The body carries a valid guidDocument, so only the company check can reject it.
            var response = await _host.Post("BuildPDF/" + Company, "{\"tipoDocumentFDD\":\"Comprobante\",\"guidDocument\":\"" + Company + "\",\"outputFileName\":\"doc\"}", "NOEXISTE");

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            var body = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
            Assert.Equal(0, body.GetProperty("code").GetInt32());
            Assert.Equal("La empresa aún no se encuentra registrada en el ADD", body.GetProperty("clientMessage").GetString());
        }
    }
}
