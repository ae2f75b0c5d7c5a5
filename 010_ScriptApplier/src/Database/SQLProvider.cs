/*
 * Wraps one SQL Server connection, opened with SQL authentication, and runs embedded or on-disk
 * SQL scripts, stored procedures and ad-hoc queries through it. Every public operation first calls
 * connectDB. connectDB reuses _conn while it is open and otherwise opens a new connection on the
 * current _dataBase, so a catalog change only takes effect on the next fresh connection. existsDB
 * and the two multi-file runners close the connection when done, while the other methods leave it
 * open for the next call. The helpers log command failures through ScriptApplierLog and turn them
 * into false, null, 0 or empty results.
 */
using ScriptApplier.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace ScriptApplier.Database
{
    public class SQLProvider
    {
        /// <summary>
        /// Shared by every method and null until the first connectDB. After a failed Open it still
        /// holds the unopened connection object.
        /// </summary>
        private SqlConnection _conn;
        private string _server;
        private string _user;
        private string _password;
        /// <summary>
        /// The catalog connectDB uses whenever it opens a new connection; changeDB and
        /// getSQLResultTable rewrite it.
        /// </summary>
        private string _dataBase;
        /// <summary>
        /// Server ProductVersion, fetched by execSqlFile for its first script and cached so later
        /// scripts skip the query. DeactivateInline reads its first two characters.
        /// </summary>
        private string _SQLVersion = "";

        public SQLProvider(string server, string user, string password, string dataBase)
        {
            _server = server;
            _user = user;
            _password = password;
            _dataBase = dataBase;
        }

        /// <summary>
        /// Counts the master.dbo.sysdatabases rows named dbName. A connection failure also yields
        /// false, so false does not prove the database is absent.
        /// </summary>
        public bool existsDB(string dbName)
        {
            int dbResult = 0;
            string sqlCommand = "SELECT COUNT(1) AS DB FROM [master].dbo.sysdatabases WHERE name = @dbName";

            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return false;
            }

            using (SqlCommand cmd = new SqlCommand(sqlCommand, _conn))
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 0;
                // A null name is sent as DBNull; name = NULL matches no row, so the count is 0.
                cmd.Parameters.AddWithValue("@dbName", (object)dbName ?? DBNull.Value);
                using (SqlDataReader sqlReader = cmd.ExecuteReader())
                {
                    if (sqlReader.HasRows)
                    {
                        while (sqlReader.Read())
                        {
                            dbResult = sqlReader.GetInt32(0);
                        }
                    }
                    // Closes the shared connection, so the next call reconnects on the current
                    // _dataBase.
                    _conn.Close();
                    return dbResult >= 1;
                }
            }
        }

        /// <summary>
        /// Runs embedded scripts "{directory}.1.sql" through "{directory}.N.sql" in numeric order,
        /// where N is the number of matching resources. For example, three resources under Base
        /// give Base.1.sql, Base.2.sql and Base.3.sql. Numbering must be gapless from 1. A failing
        /// script is logged by execSqlFile and the loop moves on to the next one.
        /// </summary>
        public void execMultipleSqlFile(string directory)
        {
            string filename = string.Empty;
            // Counted before connecting, because the count needs only the assembly's resource
            // names.
            int numberFiles = this.getCountSqlFile(directory);
            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return;
            }

            //Se recorren los script
            for (int numberFile = 1; numberFile <= numberFiles; numberFile++)
            {
                filename = numberFile.ToString();
                string pathFile = string.Format("{0}.{1}.sql", directory, filename);
                execSqlFile(pathFile, false, false);
            }
            _conn.Close();
        }

        /// <summary>
        /// Runs directory/1.sql up to directory/N.sql from disk in order, all on the same open
        /// connection, then closes it.
        /// </summary>
        public void execMultipleSqlFileSystem(string directory)
        {
            string filename = string.Empty;
            int numberFiles;
            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return;
            }

            // N counts .sql files in subfolders too, while each path below is built directly under
            // directory. A numbered file that is not there makes File.OpenText throw, which
            // execSqlFile logs as a failed script.
            numberFiles = Directory.GetFiles(directory, "*.sql", SearchOption.AllDirectories).Length;
            //Se recorren los script
            for (int numberFile = 1; numberFile <= numberFiles; numberFile++)
            {
                filename = numberFile.ToString() + ".sql";
                string pathFile = Path.Combine(directory, filename);
                execSqlFile(pathFile, false, true);
            }
            _conn.Close();
        }

        /// <summary>
        /// Runs one embedded script "{directory}.{filename}", taken from ScriptsSQL or, when isFix
        /// is true, from FixedSQL. Returns whether it executed and leaves the connection open.
        /// </summary>
        public bool execSimpleSqlFile(string directory, string filename, bool isFix = false)
        {

            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return false;
            }

            var pathFile = string.Format("{0}.{1}", directory, filename);
            return execSqlFile(pathFile, isFix, false);
        }

        public void closeDB()
        {
            _conn.Close();
        }

        /// <summary>
        /// Only records the new catalog. An open connection already on dbName is kept; otherwise
        /// the connection is closed so the next connectDB opens one on dbName.
        /// </summary>
        public void changeDB(string dbName)
        {
            if (_conn != null)
            {
                if (_conn.State == ConnectionState.Open && _conn.Database.Equals(dbName)) return;
                _conn.Close();
            }
            _dataBase = dbName;
        }

        /// <summary>
        /// Returns the integer in the first cell of Schema_SP_ValidateDB's result. It returns 0
        /// when there is no connection, the procedure fails, there are no rows or the value is not
        /// numeric, so these cases look the same as a real 0.
        /// </summary>
        public int validateDB(string schema, string dbName) {
            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return 0;
            }

            var parameters = new List<IDataParameter>();
            parameters.Add(new SqlParameter("@Schema", schema));
            parameters.Add(new SqlParameter("@DataBase", dbName));
            var result = execStoredProcWithResult("Schema_SP_ValidateDB", parameters);
            int dbResult;
            if (result != null && result.Rows.Count > 0 && int.TryParse(result.Rows[0][0].ToString(), out dbResult))
            {
                return dbResult;
            }
            return 0;
        }

        /// <summary>
        /// Returns null when no connection can be made, but an empty string when the procedure
        /// fails or returns no rows.
        /// </summary>
        public string getSchemaVersion()
        {
            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return null;
            }
            var parameters = new List<IDataParameter>();
            parameters.Add(new SqlParameter("@Key", "Schemas"));
            var result = execStoredProcWithResult("Schema_SP_GetSchemaVersion", parameters);
            if (result != null && result.Rows.Count > 0)
            {
                return result.Rows[0][0].ToString();
            }
            return string.Empty;
        }

        public bool createBackupDB(string instance, string backupPath) {
            
            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return false;
            }

            var parameters = new List<IDataParameter>();
            parameters.Add(new SqlParameter("@backupPath", backupPath));
            parameters.Add(new SqlParameter("@dbName", instance));
            return execStoredProc("spBackupDB", parameters);
        }

        public bool restoreDB(string backFile, string dbName, string dbNameBackup, string serverName, string logicalName)
        {

            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return false;
            }

            var parameters = new List<IDataParameter>();
            parameters.Add(new SqlParameter("@backupFile", backFile));
            parameters.Add(new SqlParameter("@dbName", dbName));
            parameters.Add(new SqlParameter("@dbNameBackup", dbNameBackup));
            parameters.Add(new SqlParameter("@origenServName", serverName));
            parameters.Add(new SqlParameter("@originalDbName", logicalName));
            return execStoredProc("spRestoreDB", parameters);
        }

        public string getServerName(string backFile)
        {
            string serverName = string.Empty;
            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return null;
            }
            var parameters = new List<IDataParameter>();
            parameters.Add(new SqlParameter("@BackupPath", backFile));
            // Takes the ServerName column of the first header row. The result is empty if the
            // column is absent and null only when no connection can be made.
            var result = execStoredProcWithResult("spGetHearderBackup", parameters);
            if (result != null && result.Rows.Count > 0)
            {
                serverName = result.Columns.Contains("ServerName") ? result.Rows[0]["ServerName"].ToString() : string.Empty;
            }
            return serverName;
        }

        public string getLogicalNameBackup(string backFile)
        {
            string logicalName = string.Empty;
            if (!connectDB())
            {
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return null;
            }
            var parameters = new List<IDataParameter>();
            parameters.Add(new SqlParameter("@BackupPath", backFile));
            var result = execStoredProcWithResult("spGetFileListBackup", parameters);
            if (result != null && result.Rows.Count > 0)
            {
                // Picks the first LogicalName that does not end in "_log": rows Sales and
                // Sales_log give Sales. If every name ends in "_log", FirstOrDefault yields null.
                logicalName = result.Columns.Contains("LogicalName") ?
                    result.AsEnumerable().Where(x => !x.Field<string>("LogicalName").EndsWith("_log")).Select(x => x.Field<string>("LogicalName")).FirstOrDefault() : string.Empty;
            }
            return logicalName;
        }

        /// <summary>
        /// Reads SERVERPROPERTY('ProductVersion'), a dotted string that begins with the major
        /// version, through getSQLResultTable aimed at Master.
        /// </summary>
        public string getSQLVersion()
        {
            string result = string.Empty;      
            // Master applies only if no connection is open yet. The property is server-wide, so a
            // reused catalog gives the same answer.
            DataTable data = getSQLResultTable("Master", "SELECT SERVERPROPERTY('ProductVersion') AS VersionSQL");

            if (data != null && data.Rows.Count > 0)
            {
                result = data.Columns.Contains("VersionSQL") ? data.Rows[0]["VersionSQL"].ToString() : string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Builds one line per Schema_T_DB_Templates row from its second and third columns: a row
        /// (7, Sales, 2.1) becomes "Sales: 2.1\n". No rows or a failed query give an empty string.
        /// </summary>
        public string getAllDBVersions()
        {
            string result = string.Empty;
            DataTable data = getSQLResultTable("DB_Directory", "SELECT * from Schema_T_DB_Templates");

            if (data != null && data.Rows.Count > 0)
            {
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    result += data.Rows[i][1]?.ToString() + ": " + data.Rows[i][2]?.ToString() + "\n";
                }
            }
            return result;
        }

        public string getDBProperties(string dbName)
        {
            string result = string.Empty;
            // Doubling single quotes keeps the name inside the literal: ab'c becomes 'ab''c'. A
            // null name becomes an empty literal.
            string dbCommand = "SELECT is_read_only, collation_name, user_access_desc FROM sys.databases WHERE name = '" + (dbName ?? string.Empty).Replace("'", "''") + "'";
            // Targets dbName itself as catalog if a connection is opened here; sys.databases can
            // be queried from any catalog.
            DataTable data = getSQLResultTable(dbName, dbCommand);

            if (data != null && data.Rows.Count > 0)
            {
                result = "Is read only: " + data.Rows[0][0]?.ToString() + "\n" + "Collation: " + data.Rows[0][1]?.ToString() +
                    "\n" + "User Access: " + data.Rows[0][2]?.ToString() + "\n";
            }
            return result;
        }

        /// <summary>
        /// Swaps _dataBase so that a newly opened connection uses databaseName, and restores the
        /// previous value on both paths. Because connectDB keeps an already open connection, the
        /// query runs on whatever catalog that connection has. The connection stays open
        /// afterwards, still on databaseName when it was opened here, even though _dataBase is
        /// restored.
        /// </summary>
        public DataTable getSQLResultTable(string databaseName, string query)
        {
            string previousDataBase = _dataBase;
            _dataBase = databaseName; 
            if (!connectDB())
            {
                _dataBase = previousDataBase;
                string msg = string.Format("No se pudo establecer conexión con la instancia {0} de SQL Server", _server);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return null;
            }

            DataTable result = execQueryWithResult(query);
            _dataBase = previousDataBase;  
            return result;
        }


        #region HELPERS
        /// <summary>
        /// Loads script text from embedded resources or from disk, adapts it to the server version,
        /// and runs it as one command on the already open _conn, so callers must connect first.
        /// Returns false and logs if the resource is absent or any load or execution step throws.
        /// </summary>
        private bool execSqlFile(string filename, bool isFix = false, bool isFS = false)
        {
            try
            {
                string txtFile = !isFS ? loadFile(filename, isFix) : loadFileSystem(filename);

                // loadFile yields null for an absent resource, because GetManifestResourceStream
                // returns null and the StreamReader constructor then throws. loadFileSystem throws
                // instead, which lands in the catch.
                if (txtFile == null)
                {
                    ScriptApplierLog<SQLProvider>.loggerError(MethodBase.GetCurrentMethod().Name, "El archivo sql no existe en los ensamblados", this);
                    return false;
                }

                // DeactivateInline needs the version, so it is fetched here once per provider
                // instance over the connection that is already open.
                if (_SQLVersion == string.Empty)
                {
                    _SQLVersion = getSQLVersion();
                }

                // The filename is passed so DeactivateInline can match the script name against its
                // list.
                txtFile = DeactivateInline(filename, txtFile);  

                using (SqlCommand cmd = new SqlCommand(txtFile, _conn))
                {
                    //Se define el tipo de comando SQL
                    cmd.CommandType = CommandType.Text;
                    //Se define el tiempo máximo que se dará al script, en caso de ser 0 será infinito
                    cmd.CommandTimeout = 0;
                    //Se ejecuta el script
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("{0}: {1}", filename, ex.Message);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return false;
            }
        }

        /// <summary>
        /// Runs a stored procedure on the open _conn and loads its rows into a DataTable. Any
        /// exception gives null, which callers treat as no result.
        /// </summary>
        private DataTable execStoredProcWithResult(string spName, List<IDataParameter> parameters)
        {
            var result = new DataTable();
            try
            {
                using (var cmd = _conn.CreateCommand())
                {
                    //Se define el tipo de comando SQL
                    cmd.CommandType = CommandType.StoredProcedure;
                    //Se define el stored procedure a ejecutar
                    cmd.CommandText = spName;
                    //Se añaden los parametros al stored procedure
                    cmd.Parameters.AddRange(parameters.ToArray());
                    //Se define el tiempo máximo que se dará al script, en caso de ser 0 será infinito
                    cmd.CommandTimeout = 0;
                    //Se ejecuta el script
                    var reader = cmd.ExecuteReader();
                    result.Load(reader);
                    // Clearing detaches the SqlParameter objects, which can belong to only one
                    // parameter collection at a time.
                    cmd.Parameters.Clear();
                    reader.Dispose();
                    return result;
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("{0}: {1}", spName, ex.Message);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return null;
            }
        }

        /// <summary>
        /// Runs the procedure without reading results. True means no exception was raised, not that
        /// the procedure reported success.
        /// </summary>
        private bool execStoredProc(string spName, List<IDataParameter> parameters)
        {
            try
            {
                using (var cmd = _conn.CreateCommand())
                {
                    //Se define el tipo de comando SQL
                    cmd.CommandType = CommandType.StoredProcedure;
                    //Se define el stored procedure a ejecutar
                    cmd.CommandText = spName;
                    //Se añaden los parametros al stored procedure
                    cmd.Parameters.AddRange(parameters.ToArray());
                    //Se define el tiempo máximo que se dará al script, en caso de ser 0 será infinito
                    cmd.CommandTimeout = 0;
                    //Se ejecuta el script
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                }
                return true;
            }
            catch (Exception ex)
            {
                string msg = string.Format("{0}: {1}", spName, ex.Message);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return false;
            }
        }

        /// <summary>
        /// Returns true at once while _conn is open, whatever its catalog. Otherwise it builds a
        /// connection string from the four fields, such as "Data Source = S; Initial Catalog=D;
        /// User = u; Password = p;", and opens a fresh connection.
        /// </summary>
        private bool connectDB()
        {
            try
            {
                if (_conn != null && _conn.State == ConnectionState.Open) return true;
                string connString = "Data Source = " + _server + "; Initial Catalog=" + _dataBase +
                        "; User = " + _user + "; Password = " + _password + ";";
                _conn = new SqlConnection();
                _conn.ConnectionString = connString;
                _conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                // Open failures are logged here and reported as false, and each caller then logs
                // its own critical message as well.
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, ex.Message, this);
                return false;
            }
        }

        /// <summary>
        /// Resolves the manifest resource "{assembly name}.{ScriptsSQL or FixedSQL}.{filename}" and
        /// returns its full text. For example, Base.2.sql in assembly App gives
        /// App.ScriptsSQL.Base.2.sql. Returns null when the resource is absent or unreadable.
        /// </summary>
        private string loadFile(string filename, bool isFix = false)
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                string folderName = !isFix ? "ScriptsSQL" : "FixedSQL";
                string nameSpace = string.Format("{0}.{1}.{2}", asm.GetName().Name, folderName, filename);

                using (Stream stream = asm.GetManifestResourceStream(nameSpace))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, ex.Message, this);
                return null;
            }
        }

        /// <summary>
        /// Reads the file line by line and rejoins the lines with AppendLine, so every line, the
        /// last one included, ends in Environment.NewLine whatever endings the file used.
        /// </summary>
        private string loadFileSystem(string filename)
        {
            using (StreamReader file = File.OpenText(filename))
            {
                StringBuilder lines = new StringBuilder();
                string line = string.Empty;
                while ((line = file.ReadLine()) != null)
                {
                    lines.AppendLine(line);
                }
                return lines.ToString();
            }
        }

        /// <summary>
        /// True when any embedded resource name starts with "{assembly
        /// name}.ScriptsSQL.{folderName}" and ends with filename; both are plain string tests on
        /// the dotted name.
        /// </summary>
        private bool existSqlFile(string folderName, string filename)
        {
            var asm = Assembly.GetExecutingAssembly();
            string pathFolder = string.Format("{0}.ScriptsSQL.{1}", asm.GetName().Name, folderName);
            var listFiles = asm.GetManifestResourceNames().Where(x => x.StartsWith(pathFolder) && x.EndsWith(filename));
            return listFiles.Count() > 0;
        }

        /// <summary>
        /// Counts embedded .sql resources under the ScriptsSQL.{folderName} prefix;
        /// execMultipleSqlFile uses this count as its highest script number.
        /// </summary>
        private int getCountSqlFile(string folderName)
        {
            var asm = Assembly.GetExecutingAssembly();
            string pathFolder = string.Format("{0}.ScriptsSQL.{1}", asm.GetName().Name, folderName);
            var listFiles = asm.GetManifestResourceNames().Where(x => x.StartsWith(pathFolder) && x.EndsWith(".sql")).ToArray();
            return listFiles.Length;
        }

        /// <summary>
        /// For servers whose ProductVersion starts with "15" (SQL Server 2019), looks up the script
        /// name in the embedded InLineObj2019.xml. When the name is listed, it appends INLINE = OFF
        /// to each "WITH ENCRYPTION" clause, which turns off scalar function inlining for that
        /// object. Content for other versions passes through unchanged.
        /// </summary>
        private string DeactivateInline(string filename, string content)
        {
            if (_SQLVersion.Substring(0, 2) == "15")
            {
                try
                { 
                    filename = Path.GetFileNameWithoutExtension(filename);
                    // The script name is the text after the last dot: Base.3.sql becomes Base.3
                    // and then 3. A disk file 3.sql has no dot left and stays 3.
                    string scriptName = filename.Substring(filename.LastIndexOf('.') + 1);
                    bool onFile = false;
                    Assembly asm = Assembly.GetExecutingAssembly();
                    string folderName = "ScriptsSQL";
                    string nameSpace = string.Format("{0}.{1}.{2}", asm.GetName().Name, folderName, "InLineObj2019.xml");

                    using (Stream stream = asm.GetManifestResourceStream(nameSpace))
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            // Matches any script element anywhere in the XML whose whole text
                            // equals the name.
                            onFile = XElement.Load(reader).Descendants("script").Any(w => w.Value == scriptName);
                        }
                    }
                    if (onFile)
                    {
                        // Replace is exact and case-sensitive, so "with encryption" or a variant
                        // with extra spaces is left as it is.
                        content = content.Replace("WITH ENCRYPTION", "WITH ENCRYPTION,INLINE = OFF");
                    }
                }
                catch (Exception ex)
                {
                    ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, ex.Message, this);
                    // An absent or malformed XML resource is logged and null is returned in place
                    // of the content.
                    return null;
                }
            }
            return content;
        }

        /// <summary>
        /// Runs raw query text on the open _conn and loads the rows into a DataTable. On failure it
        /// logs the query text together with the error and returns null.
        /// </summary>
        private DataTable execQueryWithResult(string sqlCommand)
        {
            var result = new DataTable();
            try
            {
                using (var cmd = _conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sqlCommand;
                    cmd.CommandTimeout = 0;
                    var reader = cmd.ExecuteReader();
                    result.Load(reader);
                    cmd.Parameters.Clear();
                    reader.Dispose();
                    return result;
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("{0}: {1}", sqlCommand, ex.Message);
                ScriptApplierLog<SQLProvider>.loggerCritital(MethodBase.GetCurrentMethod().Name, msg, this);
                return null;
            }
        }
        #endregion
    }
}
