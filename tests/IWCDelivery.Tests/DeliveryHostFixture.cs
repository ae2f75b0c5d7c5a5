/*
 * Runs the example Delivery host as a separate process for integration tests. It copies the
 * example's build folder into a fresh temp directory, starts a loopback SMTP listener and
 * overwrites the e-mail provider configuration so "Local" points at that listener. It then
 * launches the host under Mono on a probed port and waits for its first line of output before
 * creating the HttpClient. A background loop records each SMTP session's AUTH text and message
 * body in Mail, which tests read after their request. Dispose kills the host, stops the listener
 * and removes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace IWCDelivery.Tests
{
    /// <summary>
    /// Copies the example host's net48 output to a temporary folder, points its e-mail provider
    /// "Local" at a small SMTP server on 127.0.0.1 and starts the host under Mono on a free port.
    /// </summary>
    public sealed class DeliveryHostFixture : IDisposable
    {
        public const string DefaultUser = "avisos@example.com";
        /// <summary>
        /// Each fixture instance gets its own folder, which Dispose deletes recursively.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "iwcdelivery-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Port 0 lets the OS choose a free port; LocalEndpoint reports the real port only after
        /// Start.
        /// </summary>
        private readonly TcpListener _smtp = new TcpListener(IPAddress.Loopback, 0);
        private readonly Process _host;

        public HttpClient Http { get; }
        public ConcurrentQueue<string> Mail { get; } = new ConcurrentQueue<string>();

        public DeliveryHostFixture()
        {
            // The source folder comes from the assembly metadata entry "ExampleDir"; First throws
            // if it is absent. Only top-level files are copied, not subfolders.
            string exampleDir = typeof(DeliveryHostFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ExampleDir").Value;
            Directory.CreateDirectory(_dir);
            foreach (string file in Directory.GetFiles(exampleDir))
                File.Copy(file, Path.Combine(_dir, Path.GetFileName(file)));

            // Must run before the config is written, since the port placed in it is assigned by
            // Start.
            _smtp.Start();
            // The accept loop runs in the background and is not awaited.
            _ = Task.Run(AcceptSmtp);
            File.WriteAllText(Path.Combine(_dir, "EmailProvidersConfiguration.xml"),
                $"<EmailProviders><MailConfig servername=\"Local\" smtp=\"127.0.0.1\" port=\"{((IPEndPoint)_smtp.LocalEndpoint).Port}\" user=\"{DefaultUser}\" password=\"secreto\" /></EmailProviders>");

            // The probe binds port 0 to learn a free port, then releases it so the host can bind
            // it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var start = new ProcessStartInfo("mono", $"IWCDelivery.Example.exe {port}") { WorkingDirectory = _dir, RedirectStandardOutput = true, RedirectStandardError = true };
            // Mono's IO mapping lets the Windows host resolve paths regardless of case and
            // backslashes.
            start.Environment["MONO_IOMAP"] = "all";
            _host = Process.Start(start);
            // Stderr is drained and discarded so the child cannot block on a full error pipe.
            _host.ErrorDataReceived += (s, e) => { };
            _host.BeginErrorReadLine();
            // The host counts as ready once it prints any line. A null line means stdout closed
            // before the host printed anything. The wait is capped at 60 s.
            var ready = Task.Run(() => _host.StandardOutput.ReadLine());
            if (!ready.Wait(TimeSpan.FromSeconds(60)) || ready.Result == null)
                throw new InvalidOperationException("The Delivery host did not start");
            Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };
        }

        public Task<HttpResponseMessage> Post(string path, string json, string applicationType = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
            // A null applicationType leaves the header out entirely.
            if (applicationType != null)
                request.Headers.Add("ApplicationType", applicationType);
            return Http.SendAsync(request);
        }

        // Answers one SMTP session at a time: EHLO offers AUTH PLAIN; the AUTH line and the DATA text are queued in Mail.
        private async Task AcceptSmtp()
        {
            // The loop ends only when the pending accept throws after Stop in Dispose.
            while (true)
            {
                using TcpClient client = await _smtp.AcceptTcpClientAsync();
                using var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                // SMTP clients wait for this 220 greeting before sending commands.
                await writer.WriteLineAsync("220 localhost");
                // One buffer per connection, so the queued entry holds the decoded AUTH line
                // followed by the DATA text. An AUTH PLAIN payload of NUL, user, NUL, password
                // becomes " user password".
                var message = new StringBuilder();
                for (string line; (line = await reader.ReadLineAsync()) != null;)
                {
                    string verb = line.Split(' ')[0].ToUpperInvariant();
                    // "250-" marks a continued reply line and "250 " the last one, so AUTH PLAIN
                    // is offered in the final line.
                    if (verb == "EHLO") await writer.WriteAsync("250-localhost\r\n250 AUTH PLAIN\r\n");
                    else if (verb == "AUTH") { message.AppendLine(Encoding.UTF8.GetString(Convert.FromBase64String(line.Split(' ')[2])).Replace('\0', ' ')); await writer.WriteLineAsync("235 ok"); }
                    else if (verb == "DATA")
                    {
                        await writer.WriteLineAsync("354 go");
                        // Reads until the lone "." terminator or end of stream.
                        for (string data; (data = await reader.ReadLineAsync()) != "." && data != null;) message.AppendLine(data);
                        // Enqueued before the 250 reply, so the entry exists by the time the host
                        // sees the send succeed.
                        Mail.Enqueue(message.ToString());
                        await writer.WriteLineAsync("250 queued");
                    }
                    else if (verb == "QUIT") { await writer.WriteLineAsync("221 bye"); break; }
                    else await writer.WriteLineAsync("250 ok");
                }
            }
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree; it throws InvalidOperationException if the
            // host has already exited.
            try { _host.Kill(true); } catch (InvalidOperationException) { }
            // Waits up to 10 s so the folder is not deleted while the host is still running from
            // it.
            _host.WaitForExit(10000);
            // Stopping the listener makes the pending accept fail, ending AcceptSmtp.
            _smtp.Stop();
            Http?.Dispose();
            Directory.Delete(_dir, true);
        }
    }
}
