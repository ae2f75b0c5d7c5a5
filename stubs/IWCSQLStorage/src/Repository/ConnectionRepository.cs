// Stand-in for IWCSQLStorage's ConnectionRepository (maker's library, not served): keeps the
// connection strings by name, those of the host's .config (DB_Directory, MASTER) and one per company.
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Data.SqlClient;

namespace IWCSQLStorage.Repository
{
    public class ConnectionRepository
    {
        private static readonly ConcurrentDictionary<string, string> connections = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Loads the connection strings of the .config file.</summary>
        public void initConnStrSpecial()
        {
            foreach (ConnectionStringSettings settings in ConfigurationManager.ConnectionStrings)
            {
                connections[settings.Name] = settings.ConnectionString;
            }
        }

        /// <summary>The company's database, named by its GUID, on the server of DB_Directory.</summary>
        public void initConnStrCompany(string guidCompany)
        {
            var builder = new SqlConnectionStringBuilder(getConnectionString("DB_Directory")) { InitialCatalog = guidCompany };
            connections[guidCompany] = builder.ConnectionString;
        }

        internal static string getConnectionString(string name)
        {
            string connectionString;
            if (!connections.TryGetValue(name, out connectionString))
            {
                throw new InvalidOperationException("No existe la cadena de conexión " + name);
            }
            return connectionString;
        }
    }
}
