/*
 * Runs the built updater as a separate dotnet process in a private copy of the test output folder,
 * and checks what it prints and the files it leaves. Each test gets a new instance of the class,
 * so it gets its own temporary folder, and Dispose removes that folder. Run rewrites
 * appsettings.json before every start so that every remote address points at the cloud
 * replacement's port. It returns the trimmed standard output. Files the updater produces are
 * looked up in its "Updater" subfolder.
 */
using BriteVexCloud.Tests;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ConectorPelvefen.Updater.Tests
{
    /// <summary>
    /// Runs the built ConectorPelvefen.Updater from a copy of its folder, with its appsettings.json
    /// pointing at the BriteVexCloud replacement started on a free port.
    /// </summary>
    public class UpdaterTests : IClassFixture<CloudServer>, IDisposable
    {
        /// <summary>
        /// DOTNET_HOST_PATH names the dotnet host the test run uses. Without it, "dotnet" is looked
        /// up on PATH.
        /// </summary>
        private static string Dotnet => Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";

        private readonly CloudServer _cloud;
        /// <summary>
        /// The folder name holds a GUID without dashes, so parallel or repeated runs never share a
        /// folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));

        public UpdaterTests(CloudServer cloud)
        {
            _cloud = cloud;
            Directory.CreateDirectory(_dir);
            // Only top-level files are copied, not subfolders. The copy includes the updater's dll
            // and its own appsettings.json, which Run then overwrites.
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory))
                File.Copy(file, Path.Combine(_dir, Path.GetFileName(file)));
        }

        public void Dispose() => Directory.Delete(_dir, true);

        private string Run(string option, string blobFolder = "otrosproductos")
        {
            var url = $"http://127.0.0.1:{_cloud.Port}";
            // The doubled braces are literal JSON braces inside the interpolated string.
            // blobFolder changes only OtrosProductosBlobFolder; RemotePathConector keeps pointing
            // at otrosproductos.
            File.WriteAllText(Path.Combine(_dir, "appsettings.json"), $@"{{
  ""RemotePathConector"": ""{url}/blobs/otrosproductos/ConectorPelvefen"",
  ""OtrosProductosBlobFolder"": ""{blobFolder}"",
  ""CompareHash"": ""{url}/api/CompareHash"",
  ""UrlAzureBlobs"": ""{url}/blobs/""
}}");
            var start = new ProcessStartInfo(Dotnet) { RedirectStandardOutput = true, WorkingDirectory = _dir };
            start.ArgumentList.Add(Path.Combine(_dir, "ConectorPelvefen.Updater.dll"));
            start.ArgumentList.Add(option);
            using (var process = Process.Start(start))
            {
                // Standard output is read to the end before waiting. Waiting first could block if
                // the child fills the pipe buffer. The wait is capped at 60 seconds.
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return output.Trim();
            }
        }

        private string Updater(string name) => Path.Combine(_dir, "Updater", name);

        [Theory]
        [InlineData("1.1.0")]
        [InlineData("1.1.10")]
        public void CheckUpdate_DownloadsPackageAndFindsNewerVersion(string installed)
        {
            // Both installed versions are below the 1.2.0 found in the downloaded package; 1.1.10
            // has a two-digit last part.
            File.WriteAllText(Path.Combine(_dir, "package.json"), $@"{{ ""version"": ""{installed}"" }}");

            Assert.Equal("True", Run("0"));
            Assert.Contains("1.2.0", File.ReadAllText(Updater("package.json")));
        }

        [Fact]
        public void ApplyUpdate_ExtractsZipAndWritesBatchWithSafeArguments()
        {
            File.WriteAllText(Path.Combine(_dir, "ConectorPelvefen.Manager.exe"), "");

            // The argument starts with option 1, followed by &, quotes, angle brackets, a pipe and
            // a caret. An apply run is expected to print nothing.
            Assert.Equal("", Run("1&-s \"x\" <y>|^z"));

            Assert.True(File.Exists(Updater(Path.Combine("ConectorPelvefen", "package.json"))));
            var batch = File.ReadAllLines(Updater("AutoUpdater.bat"));
            Assert.Equal($@"XCOPY /Y /I /E ""{Updater("ConectorPelvefen")}"" ""{_dir}""", batch[1]);
            // The fourth batch line must carry the text after the option as -s "x" yz, without &,
            // <, >, | or ^.
            Assert.Equal($@"""{Path.Combine(_dir, "ConectorPelvefen.Manager.exe")}"" -s ""x"" yz", batch[3]);
        }

        [Fact]
        public void CheckUpdate_HashRefusedThreeTimes_PrintsFalse()
        {
            Assert.Equal("False", Run("0", "otrosproductos-otro"));

            Assert.False(File.Exists(Updater("package.json")));
            var log = File.ReadAllText(Updater("EventLog.txt"));
            // Splitting on the message gives one more piece than there are occurrences, so exactly
            // three logged errors give a length of 4.
            Assert.Equal(3, log.Split("Ocurrio un error al comparar los hash").Length - 1);
        }
    }
}
