using Britevex.Diagnostic.Common.WindowsRegistry;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace Britevex.Diagnostic.Common.SQL
{
    /// <summary>
    /// SQL Server instances and .NET Framework version of this machine, from the Windows registry.
    /// </summary>
    public static class SQLUtil
    {
        private const string InstanceNames = @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL";

        /// <summary>
        /// .NET Framework 4.x as its three digits ("461", "472", "48"...), from the Release value
        /// of NDP\v4\Full; "0" without .NET 4.5 or later.
        /// </summary>
        public static string GetNetVersion()
        {
            int release = (int)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full").GetValue("Release", 0);
            int[,] versions = { { 528040, 480 }, { 461808, 472 }, { 461308, 471 }, { 460798, 470 }, { 394802, 462 }, { 394254, 461 }, { 393295, 460 }, { 379893, 452 }, { 378675, 451 }, { 378389, 450 } };

            for (int i = 0; i < versions.GetLength(0); i++)
            {
                if (release >= versions[i, 0])
                    return versions[i, 1].ToString();
            }
            return "0";
        }

        /// <summary>
        /// Names of the SQL Server instances installed here (MSSQLSERVER for the default one).
        /// </summary>
        public static List<string> GetSqlInstanceList()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstanceNames))
            {
                return key == null ? new List<string>() : key.GetValueNames().ToList();
            }
        }

        /// <summary>
        /// Product name of an instance, "SQL Server 2019" for example, from its Setup\Version.
        /// </summary>
        public static string GetSQLReadableVersion(string instance)
        {
            RegistryUtil registryUtil = new RegistryUtil();
            string instanceId = registryUtil.Read(Registry.LocalMachine, InstanceNames, instance);
            string version = registryUtil.Read(Registry.LocalMachine, @"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceId + @"\Setup", "Version");

            switch (version?.Split('.')[0])
            {
                case "10": return version.StartsWith("10.5") ? "SQL Server 2008 R2" : "SQL Server 2008";
                case "11": return "SQL Server 2012";
                case "12": return "SQL Server 2014";
                case "13": return "SQL Server 2016";
                case "14": return "SQL Server 2017";
                case "15": return "SQL Server 2019";
                case "16": return "SQL Server 2022";
                default: return version;
            }
        }
    }
}
