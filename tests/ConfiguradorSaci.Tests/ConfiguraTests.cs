/*
 * Checks the plain configure run, which rewrites the components' configs for the folder where they
 * live. The first test has the installation type set, so addresses become 127.0.0.1. It checks
 * rewritten paths, URLs and added settings. The second test has no installation type, so the
 * address has to come from the machine. There the test computes the candidate addresses itself and
 * accepts either a finished run or a dialog left waiting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml.Linq;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    public class ConfiguraTests
    {
        /// <summary>
        /// Single throws if the key is missing or present twice, so every lookup also checks that
        /// the key appears exactly once.
        /// </summary>
        static string AppSetting(string xml, string key) =>
            XElement.Parse(xml).Element("appSettings").Elements("add").Single(a => (string)a.Attribute("key") == key).Attribute("value").Value;

        [Fact]
        public void Configura_RewritesPathsUrlsAndSettings()
        {
            using (var server = new ServerFolder())
            {
                server.SetRegistry("LORLEREL I Almacen Digital", "TIPOINSTALACION", "301");
                server["Saci.exe.config"] = Configs.SaciExe("OLD");
                server["Saci.config"] = Configs.Saci;
                server["DigitalStorage.config"] = Configs.DigitalStorage;
                server["EmailProvidersConfiguration.xml"] = Configs.EmailProviders;

                server.Run("1", "0");

                // Expected paths join the temporary base folder to Windows-style backslash paths,
                // as written by the program running under Mono.
                string bff = server.Base + @"\Servidor de Aplicaciones\";
                Assert.Equal("http://127.0.0.1:9080/saci", AppSetting(server["Saci.config"], "SaciEndPoint"));
                Assert.Equal(bff + @"HttpDefault\temporally", AppSetting(server["Saci.config"], "temporally"));
                // The [port] placeholder must remain literal; only the host changes.
                Assert.Equal("http://127.0.0.1:[port]/temporally/", AppSetting(server["Saci.config"], "temporallyUri"));
                Assert.Equal(bff + "ServiceLoader.xml", AppSetting(server["Saci.exe.config"], "ServiceLoader"));
                Assert.Equal(bff + @"Extras\dsl\", AppSetting(server["DigitalStorage.config"], "pathLocalDS"));
                // Procesos and DiasBusquedaResponsable are not in the sample DigitalStorage
                // config, so configuring must add them.
                Assert.Equal("Compras|Gastos|Gastos fijos", AppSetting(server["DigitalStorage.config"], "Procesos"));
                Assert.Equal("90", AppSetting(server["DigitalStorage.config"], "DiasBusquedaResponsable"));
                Assert.Equal("smtp.outlook.com", (string)XElement.Parse(server["EmailProvidersConfiguration.xml"]).Elements("MailConfig").First().Attribute("smtp"));
                // Without SQL settings on the command line the SQL connection strings keep their server.
                Assert.Contains("Data Source=OLD;", server["Saci.exe.config"]);
            }
        }

        /// <summary>
        /// Without an installation type the address comes from the machine's network cards: the
        /// only one found is used; with none or more, the IP dialog waits for the user.
        /// </summary>
        [Fact]
        public void Configura_TakesTheAddressOfTheMachineOrAsksForIt()
        {
            List<string> addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Wireless80211)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork && a.Address.ToString().Length > 7 && a.Address.ToString() != "127.0.0.1")
                .Select(a => a.Address.ToString()).ToList();
            using (var server = new ServerFolder())
            {
                server["Saci.exe.config"] = Configs.SaciExe("OLD");
                server["Saci.config"] = Configs.Saci;
                // The run goes through xvfb-run because a dialog may open and needs a display.
                using (Process process = server.Start(true, "1", "0"))
                {
                    // Exiting within 30 seconds means no dialog waited. That is only allowed when
                    // exactly one address was found, and that address must then be in
                    // temporallyUri.
                    if (process.WaitForExit(30000))
                    {
                        Assert.True(addresses.Count == 1, "the IP dialog did not wait for a choice");
                        Assert.Equal("http://" + addresses.Single() + ":[port]/temporally/", AppSetting(server["Saci.config"], "temporallyUri"));
                    }
                    else
                    {
                        // Kill(true) also ends the child processes, so mono does not outlive
                        // xvfb-run.
                        process.Kill(true);
                        Assert.True(addresses.Count != 1, "InstallConfig_FP did not end");
                        Assert.Contains("10.0.0.5", server["Saci.config"]);
                    }
                }
            }
        }
    }
}
