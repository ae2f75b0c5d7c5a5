using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace BriteVexCloud.Tests
{
    /// <summary>
    /// The BriteVexCloud replacement, which the test project references so that it is built into
    /// the test's output folder, started from there on a free port of 127.0.0.1 for one test
    /// class. Shared by the tests of the programs that call it (linked into their projects).
    /// </summary>
    public sealed class CloudServer : IDisposable
    {
        public readonly int Port;
        private readonly Process _process;

        public CloudServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _process = Process.Start(new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", $"BriteVexCloud.dll --urls http://127.0.0.1:{Port}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            using (var client = new HttpClient())
            {
                for (var i = 0; i < 100; i++)
                {
                    try
                    {
                        client.GetAsync($"http://127.0.0.1:{Port}/blobs/").Result.Dispose();
                        return;
                    }
                    catch (AggregateException)
                    {
                        Thread.Sleep(200);
                    }
                }
            }
            throw new Exception("BriteVexCloud did not start");
        }

        public void Dispose()
        {
            _process.Kill(true);
            _process.Dispose();
        }
    }
}
