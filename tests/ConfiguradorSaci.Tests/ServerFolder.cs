/*
 * Builds a throwaway application server folder under the temp directory and runs the configurator
 * in it under Mono. The constructor copies the build output into Server and writes an empty
 * Saci.exe. It also registers the base and data folders in a file-based Mono registry under
 * Registry. Tests then write configs through the indexer, add registry values, and call Run, which
 * must finish with exit code 0, or Start for a process they manage themselves. Dispose removes the
 * whole tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    /// <summary>
    /// An application server folder made for one test: the built InstallConfig_FP copied into
    /// "Servidor de Aplicaciones" beside the components' configs, and a Mono registry of its own
    /// (MONO_REGISTRY_PATH) whose keys point at it. InstallConfig_FP runs there as
    /// ConfigurarServidor starts it: MONO_IOMAP=all mono InstallConfig_FP.exe args.
    /// </summary>
    public sealed class ServerFolder : IDisposable
    {
        /// <summary>
        /// Root holds everything. Base sits inside Root, Server inside Base, and Registry beside
        /// Base.
        /// </summary>
        public readonly string Root, Base, Server, Registry;

        public ServerFolder()
        {
            Root = Path.Combine(Path.GetTempPath(), "saci-" + Guid.NewGuid().ToString("N"));
            Base = Path.Combine(Root, "base");
            Server = Path.Combine(Base, "Servidor de Aplicaciones");
            Registry = Path.Combine(Root, "registry");
            Directory.CreateDirectory(Server);
            string output = BuildOutput();
            // Fails with the searched folder in the message when the configurator has not been
            // built.
            Assert.True(File.Exists(Path.Combine(output, "InstallConfig_FP.exe")), "InstallConfig_FP.exe not built in " + output);
            foreach (string file in Directory.GetFiles(output))
                File.Copy(file, Path.Combine(Server, Path.GetFileName(file)));
            // ScriptApplier opens the configuration of Saci.exe, the server it configures.
            File.WriteAllText(Path.Combine(Server, "Saci.exe"), "");
            SetRegistry("LORLEREL I Servidor de Aplicaciones", "DIRECTORIOBASE", Base);
            SetRegistry("LORLEREL I Servidor de Aplicaciones", "DIRECTORIODATOS", Path.Combine(Root, "datos"));
        }

        /// <summary>
        /// Walks up from the test output folder until it finds the one holding the solution file.
        /// If none exists, Parent becomes null and the loop throws. The test output path ends in
        /// bin/&lt;configuration&gt;/&lt;framework&gt;, so tfm.Parent.Name is the configuration,
        /// and the same configuration's net48 folder of the configurator project is used.
        /// </summary>
        static string BuildOutput()
        {
            var tfm = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var repo = tfm;
            while (!File.Exists(Path.Combine(repo.FullName, "BritevexDiagnostic.sln")))
                repo = repo.Parent;
            return Path.Combine(repo.FullName, "011_ConfiguradorSaci", "bin", tfm.Parent.Name, "net48");
        }

        public void SetRegistry(string key, string name, string value)
        {
            // Follows Mono's file registry layout, one folder per key under LocalMachine/software
            // with the key name lowercased, each holding a values.xml file.
            string dir = Path.Combine(Registry, "LocalMachine", "software", "computación en acción, sa cv", key.ToLowerInvariant());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "values.xml");
            XElement values = File.Exists(file) ? XElement.Load(file) : new XElement("values");
            // Each call appends a value element. Setting a name that already exists adds a second
            // entry instead of replacing the first.
            values.Add(new XElement("value", new XAttribute("name", name), new XAttribute("type", "string"), value));
            values.Save(file);
        }

        public string this[string file]
        {
            get { return File.ReadAllText(Path.Combine(Server, file)); }
            set { File.WriteAllText(Path.Combine(Server, file), value); }
        }

        public bool Exists(string file)
        {
            return File.Exists(Path.Combine(Server, file));
        }

        /// <summary>
        /// xvfb-run -a chooses a free display number and starts mono inside it. UseShellExecute
        /// must be false for the environment variables to be set.
        /// </summary>
        public Process Start(bool xvfb, params string[] args)
        {
            var info = new ProcessStartInfo(xvfb ? "xvfb-run" : "mono") { WorkingDirectory = Server, UseShellExecute = false };
            if (xvfb)
            {
                info.ArgumentList.Add("-a");
                info.ArgumentList.Add("mono");
            }
            info.ArgumentList.Add("InstallConfig_FP.exe");
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            // MONO_IOMAP=all makes Mono ignore case and accept backslashes in paths.
            // MONO_REGISTRY_PATH points the registry at this folder.
            info.Environment["MONO_IOMAP"] = "all";
            info.Environment["MONO_REGISTRY_PATH"] = Registry;
            return Process.Start(info);
        }

        public void Run(params string[] args)
        {
            using (Process process = Start(false, args))
            {
                // Allows up to three minutes, then requires a zero exit code, so a run that fails
                // its own steps must still exit normally.
                Assert.True(process.WaitForExit(180000), "InstallConfig_FP did not end");
                Assert.Equal(0, process.ExitCode);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }
}
