// Stand-in for IWCSQLStorage's SQL data context (maker's library, not served): runs stored
// procedures and JSON queries on SQL Server through System.Data.SqlClient.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using IWCSQLStorage.IRepository;
using IWCSQLStorage.Repository;
using Newtonsoft.Json.Linq;

namespace IWCSQLStorage.SQLQM
{
    public class DataContext : IDataContext
    {
        private readonly string _dbName;

        public DataContext(string dbName)
        {
            _dbName = dbName;
        }

        /// <summary>Runs the stored procedure on dbName ("" = this context's database) and returns its rows.</summary>
        public DataTable ExecuteStoredProcWithResults(string spName, List<IDataParameter> parameters, string dbName)
        {
            using (var command = new SqlCommand(spName) { CommandType = CommandType.StoredProcedure })
            {
                foreach (var parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                return fill(command, dbName);
            }
        }

        /// <summary>
        /// Runs {'ATTR':[columns],'COND':[{'C':column,'V':[values],'O':0}]} on the entity named by
        /// appSettings["DefaultEntity"]: O 0 means the column equals one of the values. Values go as parameters.
        /// </summary>
        public DataTable GetDataQuery(string jsonQuery, string dbName)
        {
            JObject query = JObject.Parse(jsonQuery);
            var columns = query["ATTR"].Select(a => quote((string)a));
            var conditions = new List<string>();
            using (var command = new SqlCommand())
            {
                foreach (var cond in query["COND"] ?? new JArray())
                {
                    if ((int)cond["O"] != 0)
                    {
                        throw new NotSupportedException("Operador no soportado: " + cond["O"]);
                    }
                    var names = new List<string>();
                    foreach (var value in cond["V"])
                    {
                        string name = "@p" + command.Parameters.Count;
                        command.Parameters.AddWithValue(name, (string)value);
                        names.Add(name);
                    }
                    conditions.Add(quote((string)cond["C"]) + " IN (" + string.Join(", ", names) + ")");
                }
                command.CommandText = "SELECT " + string.Join(", ", columns) + " FROM " + quote(ConfigurationManager.AppSettings["DefaultEntity"])
                    + (conditions.Count > 0 ? " WHERE " + string.Join(" AND ", conditions) : "");
                return fill(command, dbName);
            }
        }

        private DataTable fill(SqlCommand command, string dbName)
        {
            using (var connection = new SqlConnection(ConnectionRepository.getConnectionString(string.IsNullOrEmpty(dbName) ? _dbName : dbName)))
            using (var adapter = new SqlDataAdapter(command))
            {
                command.Connection = connection;
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        private static string quote(string identifier)
        {
            return "[" + identifier.Replace("]", "]]") + "]";
        }
    }
}
