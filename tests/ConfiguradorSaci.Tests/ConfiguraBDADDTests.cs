/*
 * Checks the database step of the configurator with no SQL Server running. It confirms that the
 * SQL settings reach Saci.exe.config and that the failure is reported in both logs. In the first
 * test the settings are given on the command line. In the second test they come from the existing
 * config file.
 */
using Xunit;

namespace ConfiguradorSaci.Tests
{
    /// <summary>
    /// No SQL Server runs here: 127.0.0.1 port 1 refuses the connection, so ScriptApplier ends at
    /// its first step and says so in its log and in installConfig_FP.log.
    /// </summary>
    public class ConfiguraBDADDTests
    {
        [Fact]
        public void ConfiguraBDADD_WritesTheSqlSettingsAndStartsTheInstallUpToTheConnection()
        {
            using (var server = new ServerFolder())
            {
                server.SetRegistry("LORLEREL I Almacen Digital", "TIPOINSTALACION", "301");
                server["Saci.exe.config"] = Configs.SaciExe("OLD");

                // The first argument ends up as DBServerName, as the assertion below shows.
                // "host,port" is SQL Server's way of naming a port.
                server.Run("127.0.0.1,1", "sa", "secreto", "1", "1");

                Assert.Contains("<add key=\"DBServerName\" value=\"127.0.0.1,1\"/>", server["Saci.exe.config"]);
                // The connection string's Data Source is rewritten as well, while Initial Catalog
                // and the remaining attributes stay as they were.
                Assert.Contains("connectionString=\"Data Source=127.0.0.1,1;Initial Catalog=DB_Directory;Integrated Security=true;\"", server["Saci.exe.config"]);
                Assert.Contains("existsDB No se pudo establecer conexión con la instancia 127.0.0.1,1 de SQL Server", server["ScriptApplierLog.txt"]);
                Assert.Contains("Ocurrio un error al crear la BD: Error al crear y ejecutar los script en DB_Directory", server["installConfig_FP.log"]);
            }
        }
    }

    public class ConfiguraBDADDFromConfigTests
    {
        [Fact]
        public void ConfiguraBDADD_ReadsTheSqlSettingsFromSaciExeConfigWhenNoneAreGiven()
        {
            using (var server = new ServerFolder())
            {
                server["Saci.exe.config"] = Configs.SaciExe("127.0.0.1,2");

                server.Run("0", "1");

                Assert.Contains("No se pudo establecer conexión con la instancia 127.0.0.1,2 de SQL Server", server["ScriptApplierLog.txt"]);
                Assert.Contains("Error al crear y ejecutar los script en DB_Directory", server["installConfig_FP.log"]);
            }
        }
    }
}
