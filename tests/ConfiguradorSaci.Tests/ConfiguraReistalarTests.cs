/*
 * Checks the reinstall path of the configurator, which works from backups ending in "_Resp". In
 * the first test, backups of two configs are restored under their plain names and then upgraded.
 * The proxy password becomes an encrypted Base64 value flagged by ProxyPassword_Crypto. The schema
 * version, binding transfer mode and client endpoint are set. No error file is left. In the second
 * test, an unreadable backup produces the error file instead, and no restored config is written.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    public class ConfiguraReistalarTests
    {
        [Fact]
        public void ConfiguraReistalar_RestoresBackupsAndEncryptsPasswords()
        {
            using (var server = new ServerFolder())
            {
                server.SetRegistry("LORLEREL I Almacen Digital", "TIPOINSTALACION", "301");
                // Only backups are written, never Saci.config itself, so any Saci.config read
                // below must come from restoring.
                server["Saci_Resp.config"] = Configs.Saci;
                server["Saci.exe_Resp.config"] = Configs.SaciExe("OLD");

                server.Run("1", "0");

                XElement saci = XElement.Parse(server["Saci.config"]);
                var settings = saci.Element("appSettings").Elements("add").ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));
                Assert.Equal("true", settings["ProxyPassword_Crypto"]);
                Assert.NotEqual("proxy", settings["ProxyPassword"]);
                // Decoded, the new value is at least 32 bytes long, which the 5-character plain
                // text "proxy" could not be.
                Assert.True(Convert.FromBase64String(settings["ProxyPassword"]).Length >= 32);

                XElement saciExe = XElement.Parse(server["Saci.exe.config"]);
                Assert.Equal("1.1.3.2", saciExe.Element("appSettings").Elements("add").Single(a => (string)a.Attribute("key") == "SaciSchemaVersion").Attribute("value").Value);
                XElement serviceModel = saciExe.Element("system.serviceModel");
                Assert.Equal("Streamed", (string)serviceModel.Descendants("binding").Single(b => (string)b.Attribute("name") == "BasicHttpBinding_IDelivery").Attribute("transferMode"));
                Assert.Equal("http://127.0.0.1:9080/saci/fiscalDocStyle", (string)serviceModel.Element("client").Element("endpoint").Attribute("address"));
                Assert.False(server.Exists("InstallConfig_fp.txt"));
            }
        }

        [Fact]
        public void ConfiguraReistalar_WritesTheErrorFileWhenABackupCannotBeDecrypted()
        {
            using (var server = new ServerFolder())
            {
                // Any text that is not a valid backup is enough to make restoring fail.
                server["Fiscal_Resp.config"] = "no es una configuración";

                server.Run("1", "0");

                Assert.Equal("No fué posible desencriptar los archivos de configuración de componentes.", server["InstallConfig_fp.txt"]);
                // Because the failing backup is not restored, Fiscal.config never appears.
                Assert.False(server.Exists("Fiscal.config"));
            }
        }
    }
}
