using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Britevex.Diagnostic.WebApp.Tests
{
    /// <summary>
    /// Every test class of this assembly, one after another: they share the service replacement's
    /// port, the pelvefen folder and the downloads.
    /// </summary>
    [CollectionDefinition("Cloud")]
    public class CloudCollection : ICollectionFixture<CloudFixture>
    {
    }

    /// <summary>
    /// The BriteVexCloud replacement (built with the solution) on the address the app's
    /// appsettings.json names, 127.0.0.1:5080. It runs from a class's Start until a class that
    /// tests the app without it stops it, and stops after the last class. First of all, the
    /// pelvefen folder the installer creates is made here: the app's tracking opens its database
    /// there once per process, and without the folder every later error is tracked with no id,
    /// which the actions take for success.
    /// </summary>
    public sealed class CloudFixture : IDisposable
    {
        private Process _process;

        public CloudFixture()
        {
            Directory.CreateDirectory("pelvefen");
        }

        /// <summary>
        /// Starts the replacement unless it runs; disposing the result stops it.
        /// </summary>
        public IDisposable Start()
        {
            if (_process != null)
                return this;
            string stub = AppContext.BaseDirectory.Replace(Path.Combine("tests", "Britevex.Diagnostic.WebApp.Tests"), Path.Combine("stubs", "BriteVexCloud"));
            _process = Process.Start(new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "BriteVexCloud.dll --urls http://127.0.0.1:5080") { WorkingDirectory = stub, RedirectStandardOutput = true });
            // Its request log is read and dropped, so a full pipe never holds it up.
            _process.BeginOutputReadLine();
            for (int i = 0; !Answers(); i++)
            {
                if (i == 100)
                    throw new Exception("BriteVexCloud did not start");
                Thread.Sleep(200);
            }
            return this;
        }

        private static bool Answers()
        {
            try
            {
                using (new TcpClient("127.0.0.1", 5080))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Stop()
        {
            if (_process == null)
                return;
            _process.Kill(true);
            _process.WaitForExit();
            _process.Dispose();
            _process = null;
        }

        public void Dispose() => Stop();
    }
}
