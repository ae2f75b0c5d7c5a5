using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace Britevex.Diagnostic.Common.Tests
{
    /// <summary>
    /// Blob emulator on 127.0.0.1:10000, where appsettings.json points BlobStorageConnectionString.
    /// Started (npm package azurite) when nothing listens there yet.
    /// </summary>
    public sealed class AzuriteFixture : IDisposable
    {
        /// <summary>
        /// Stays null when an emulator was already listening, which is how Dispose knows to leave
        /// that process alone.
        /// </summary>
        private readonly Process process;

        public AzuriteFixture()
        {
            if (Listening())
                return;
            try
            {
                process = Process.Start(new ProcessStartInfo("azurite-blob", "--blobHost 127.0.0.1 --blobPort 10000 --inMemoryPersistence --disableTelemetry --silent")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                });
            }
            catch (Win32Exception ex)
            {
                // Process.Start throws Win32Exception when the executable cannot be found, and
                // that becomes this message naming the install command.
                throw new InvalidOperationException("azurite-blob not found; install it with: npm install -g azurite@3.37.0", ex);
            }
            // Polls up to 60 times at 500 ms, so the emulator gets about 30 seconds to start
            // before the check below fails the fixture.
            for (int i = 0; i < 60 && !Listening(); i++)
                Thread.Sleep(500);
            if (!Listening())
                throw new InvalidOperationException("azurite-blob did not start on 127.0.0.1:10000");
        }

        /// <summary>
        /// A completed TCP connect counts as listening, and a refused connection throws
        /// SocketException and gives false. Any other exception propagates.
        /// </summary>
        private static bool Listening()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect("127.0.0.1", 10000);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, so child processes started by azurite-blob
            // go too.
            if (process != null && !process.HasExited)
                process.Kill(true);
        }
    }
}
