/*
 * Installs, upgrades and checks a set of SQL Server databases from embedded script inventories.
 * All work goes through one SQLProvider connection whose current database each step switches with
 * changeDB. The constructor loads the main inventory and reads the expected schema version. Each
 * apply method follows one path: create the database if needed and run its scripts, then call
 * schemaValidateDB. A result of EnumMenuOptions.ExistsDB counts as success; any other code goes to
 * applyOptionStep for a fix run or a full re-run. A failure that cannot be repaired becomes an
 * exception from launchException, which the public methods catch, record in mError and report as
 * false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ScriptApplier.MapConfig;
using System.Configuration;

namespace ScriptApplier
{
    using Database;
    using Common;

    public class ScriptApplier
    {
        #region Miembros
        /// <summary>
        /// Shared connection. Every helper calls changeDB before its work, so the current database
        /// after any call depends on the last helper run.
        /// </summary>
        private SQLProvider dbProvider;
        /// <summary>
        /// Last error message, exposed through ErrorDescripcion. Later failures overwrite it, and a
        /// success never clears it.
        /// </summary>
        private String mError;
        /// <summary>
        /// Schema version that DB_Directory must report; read in the constructor.
        /// </summary>
        private String _saciVersion = String.Empty;

        #endregion

        #region Constructor
        /// <summary>
        /// The inventory load sits outside the try, so a missing or malformed inventory makes
        /// construction throw. A failure to read the version is only logged and leaves the object
        /// usable.
        /// </summary>
        public ScriptApplier(string server, string user, string password, string dataBase, string exeConfigPath = "")
        {
            // SQL login 
            dbProvider = new SQLProvider(server, user, password, dataBase);
            //Single Instance del diccionario
            DictionaryMapScripts.Instance.configDictionary();

            try
            {
                // An empty path reads the running application's config. Otherwise the given
                // executable's config is opened, and a missing key there throws into the catch
                // below.
                if(exeConfigPath == "")
                {
                    _saciVersion = ConfigurationManager.AppSettings["SaciSchemaVersion"];
                }
                else
                {
                    var settings = ConfigurationManager.OpenExeConfiguration(exeConfigPath);
                    _saciVersion = settings.AppSettings.Settings["SaciSchemaVersion"].Value;
                }
                
                if (_saciVersion == "")
                {
                    mError = "Ocurrió un error al recuperar la version de esquemas de Saci - El valor está vacío";
                    ScriptApplierLog<ScriptApplier>.loggerCritital(MethodBase.GetCurrentMethod().Name, mError, this);
                }
            }
            catch(Exception e)
            {
                mError = "Ocurrió un error al recuperar la version de saci schema - " + e.Message;
                ScriptApplierLog<ScriptApplier>.loggerCritital(MethodBase.GetCurrentMethod().Name, mError, this);
            }
        }
        #endregion

        #region Propiedades
        public String ErrorDescripcion
        {
            get { return mError; }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Dispatches on the folder name; a name not in the switch returns false without running
        /// anything. For Content and DocumentMetadata the scripts run against the given instance,
        /// and the result becomes true whenever the schema then validates. A failed script run
        /// still counts as success if the database already matches its template. Exceptions,
        /// including those from launchException, end as false with mError set.
        /// </summary>
        public bool ApplySqlScript(String DirectoryScriptSource, string instance = "")
        {
            try
            {
                ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Incia la ejecucion de los scripts", this);
                bool response = false;
                switch (DirectoryScriptSource)
                {
                    case ParameterStatic.folderTemplates.addCatalogos:
                        response = applyADDCatalogos();
                        break;
                    case ParameterStatic.folderTemplates.DBDirectory:
                        response = applyDBDirectory();
                        break;
                    case ParameterStatic.folderTemplates.Master:
                        response = applyMaster();
                        break;
                    case ParameterStatic.folderTemplates.Content:
                        response = applyScripts(DirectoryScriptSource, instance);
                        if (schemaValidateDB(ParameterStatic.folderTemplates.Content, instance) == (int)EnumMenuOptions.ExistsDB)
                            response = true;
                        break;
                    case ParameterStatic.folderTemplates.DocumentMetadata:
                        response = applyScripts(DirectoryScriptSource, instance);
                        if (schemaValidateDB(ParameterStatic.folderTemplates.DocumentMetadata, instance) == (int)EnumMenuOptions.ExistsDB)
                            response = true;
                        break;
                }

                return response;
            }
            catch (Exception e)
            {
                mError = "Ocurrió un error en el proceso de aplicación de los scripts - " + e.Message;
                ScriptApplierLog<ScriptApplier>.loggerCritital(MethodBase.GetCurrentMethod().Name, mError, this);
                return false;
            }
        }

        /// <summary>
        /// Runs the three core databases in a fixed order and stops at the first that fails.
        /// DB_Directory goes first because schemaValidateDB switches to it before every validation,
        /// so validating Master and the ADD catalogs needs it to exist.
        /// </summary>
        public bool initInstallDB()
        {
            try
            {
                ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Incia la ejecucion de los scripts", this);
                //DB_Directory
                if (!applyDBDirectory())
                {
                    mError = "Error al crear y ejecutar los script en DB_Directory";
                    ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                    return false;
                }
                //Master
                if (!applyMaster())
                {
                    mError = "Error al crear y ejecutar los script en Master";
                    ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                    return false;
                }
                //ADD_Catalogos
                if (!applyADDCatalogos())
                {
                    mError = "Error al crear y ejecutar los script en ADD Catalogos";
                    ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                mError = "Ocurrió un error en el proceso de aplicación de los scripts - " + e.Message;
                ScriptApplierLog<ScriptApplier>.loggerCritital(MethodBase.GetCurrentMethod().Name, mError, this);
                return false;
            }
        }

        /// <summary>
        /// Works from a directory on disk instead of the embedded inventory. The directory must
        /// exist even when ApplySpecific is 0, a case in which AplicaScript does not use it.
        /// </summary>
        public bool ApplySqlScript(String DirectoryScriptSource, Int32 ApplySpecific)
        {
            try
            {
                if (!Directory.Exists(DirectoryScriptSource))
                {
                    mError = "El directorio de los scripts no existe";
                    ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                    return false;
                }

                if (!AplicaScript(DirectoryScriptSource, ApplySpecific))
                {
                    mError = "Ocurrio un error al aplicar el Script";
                    ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                mError = "Ocurrió un error en el proceso de aplicación de los scripts - " + e.Message;
                ScriptApplierLog<ScriptApplier>.loggerCritital(MethodBase.GetCurrentMethod().Name, mError, this);
                return false;
            }
        }

        /// <summary>
        /// Runs the fix inventory for the folder against the company database. It returns the
        /// validation code, or EnumStep.notStep when a fix script fails. Exceptions are not caught
        /// here.
        /// </summary>
        public Int32 ApplyFixForCompany(String folder, String instance)
        {
            return execFixScriptDB(folder, instance);
        }

        /// <summary>
        /// Validates one database by name, then writes server, schema and database version details
        /// to the validation log. Names in dblist, compared ignoring case, are checked against a
        /// template of the same name. Other names ending in "metadata" or "content" use the
        /// DocumentMetadata or Content template, so "x_content" is checked against Content. Any
        /// other name gets no schema check, and response stays true.
        /// </summary>
        public Boolean BDValidationsLog(string dbname)
        {
            try
            {
                ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Incia la ejecucion de los scripts", this);

                string[] dblist = new string[] { 
                    ParameterStatic.folderTemplates.DB_Directory, 
                    ParameterStatic.folderTemplates.DBDirectory, 
                    ParameterStatic.folderTemplates.ADDCatalogos,
                    ParameterStatic.folderTemplates.addCatalogos, 
                    ParameterStatic.folderTemplates.Master, 
                    ParameterStatic.folderTemplates.addCatalogos
                };
                
                bool response = true;

                if (dblist.Contains(dbname, StringComparer.OrdinalIgnoreCase))
                {
                    if (schemaValidateDB(dbname, dbname) != (int)EnumMenuOptions.ExistsDB)
                    {
                        ValidationDBLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, "Error al validar el esquema de " + dbname, this);
                        response = false;
                    }
                }
                else
                {
                    if (dbname.EndsWith("metadata", StringComparison.OrdinalIgnoreCase))
                    {
                        if (schemaValidateDB(ParameterStatic.folderTemplates.DocumentMetadata, dbname) != (int)EnumMenuOptions.ExistsDB)
                        {
                            ValidationDBLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, "Error al validar el esquema de DocumentMetadata de " + dbname, this);
                            response = false;
                        }
                    }
                    else
                    {
                        if (dbname.EndsWith("content", StringComparison.OrdinalIgnoreCase))
                        {
                            if (schemaValidateDB(ParameterStatic.folderTemplates.Content, dbname) != (int)EnumMenuOptions.ExistsDB)
                            {
                                ValidationDBLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, "Error al validar el esquema de Content de " + dbname, this);
                                response = false;
                            }
                        }
                    }
                }

                if (response)
                {
                    ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "No hubo errores en la validación de los esquemas de " + dbname, this);
                }

                // These queries run even when validation failed, so the log holds the details
                // either way. An exception from them turns the result into false.
                string sql_version = dbProvider.getSQLVersion();
                string schema_version = dbProvider.getSchemaVersion();
                string all_version = dbProvider.getAllDBVersions();
                string all_properties = dbProvider.getDBProperties(dbname);

                ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Version de SQL: " + sql_version, this);
                ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Version de Schema: " + schema_version, this);
                ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Version de Saci: " + _saciVersion, this);
                ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Version de bases de datos:\n\n" + all_version, this);
                ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Propiedades:\n\n" + all_properties, this);

                ValidationDBLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Finaliza la ejecucion de los scripts\n", this);

                return response;
            }
            catch (Exception e)
            {
                mError = "Ocurrió un error en el proceso de aplicación de los scripts - " + e.Message;
                ScriptApplierLog<ScriptApplier>.loggerCritital(MethodBase.GetCurrentMethod().Name, mError, this);
                return false;
            }
        }

        /// <summary>
        /// With ApplySpecific 0 a fixed list of folders runs through execMultipleSqlFile. When
        /// DB_Directory already exists, DBDirectory is skipped and only ADDCatalogos and Master
        /// run; otherwise ADDCatalogos, DBDirectory and Master run in that order. Any other value
        /// runs the SQL files in DirectoryScriptSource. The method returns false only from the
        /// catch.
        /// </summary>
        private bool AplicaScript(String DirectoryScriptSource, Int32 ApplySpecific)
        {
            String act = "0";
            try
            {
                if (ApplySpecific == 0)
                {
                    String[] directories = (dbProvider.existsDB(ParameterStatic.folderTemplates.DB_Directory)) ?
                                        "ADDCatalogos,Master".Split(',') : "ADDCatalogos,DBDirectory,Master".Split(',');

                    foreach (String dir in directories)
                        dbProvider.execMultipleSqlFile(dir);
                }
                else
                    dbProvider.execMultipleSqlFileSystem(DirectoryScriptSource);

                return true;
            }
            catch (Exception e)
            {
                mError = "ERROR " + act + ": <" + e.Message + ">";
                ScriptApplierLog<ScriptApplier>.loggerCritital(MethodBase.GetCurrentMethod().Name, mError, this);
                return false;
            }
        }

        /// <summary>
        /// Creates or upgrades DB_Directory, the only database with backup and restore. If
        /// validation does not return ExistsDB, applyOptionStep tries a fix or a full apply. If
        /// that fails, the backup is restored and an exception is thrown. When no backup was made
        /// in this run, restoreDB finds no file and returns false, and the exception is still
        /// thrown.
        /// </summary>
        private bool applyDBDirectory()
        {
            // El empaquetado viene en minúsculas
            String folder = ParameterStatic.folderTemplates.DBDirectory;
            String instance = ParameterStatic.folderTemplates.DB_Directory;
            // Se elimina cualquier respaldo previo para que solo se restaure el de esta ejecución.
            deleteTempBackup(folder, instance);
            // optionStep: 0 - nada, 1-todo correcto, 2-fix, 3-apply, default-error.
            int optionStep = 0;
            // A new DB_Directory gets no backup, so a later failure leaves nothing to restore.
            if (!dbProvider.existsDB(instance))
            {
                //Crem la base de datos vacía
                if (!createDababase(folder))
                    return false;
                //Ejecutem els esquemas y scripts
                optionStep = applySchemaAndScript(folder, instance);
            }
            else
            {
                // The version query reads from the current database, so the connection must be on
                // DB_Directory first.
                dbProvider.changeDB(instance);
                //Verificam si es correcta la version
                if (!dbProvider.getSchemaVersion().Equals(_saciVersion))
                {
                    //En caso que no sea la correcta, creamos un respaldo.
                    backupDB(folder, instance);
                    // En caso que ya exista la base de datos aplicamos los esquemas!
                    if (!applySchemas())
                        return false;
                }
                //Validamos las bases de datos
                optionStep = schemaValidateDB(instance, instance);
            }
            // El caso que no haya error y sea secuencia, ejecutamos el solicitado.
            // En caso que ocurra un error se realiza el respaldo de la base y se ejecutan los restantas
            if (optionStep != (int)EnumMenuOptions.ExistsDB)
                if (!applyOptionStep(optionStep, folder, instance))
                {
                    // The restore result is not checked, because launchException throws either
                    // way.
                    restoreDB(folder, instance);
                    launchException(instance);
                }
            
            return true;
        }

        /// <summary>
        /// Same flow as DB_Directory without backup, restore or a schema step. A missing database
        /// is created and its scripts run, while an existing one is only validated. Repairs use the
        /// plain fix and apply scripts because isDBDirectory is false.
        /// </summary>
        private bool applyADDCatalogos()
        {
            // El empaquetado viene en minúsculas
            String folder = ParameterStatic.folderTemplates.addCatalogos;
            String instance = ParameterStatic.folderTemplates.ADDCatalogos;
            // optionStep: 0 - nada, 1-todo correcto, 2-fix, 3-apply, default-error.
            int optionStep = 0;
            // Revisamos que exista la base de datos
            if (!dbProvider.existsDB(instance))
            {
                //Crem la base de datos vacía
                if (!createDababase(folder))
                    return false;
                // Aplicamos los scripts
                optionStep = execScriptDB(folder, instance);
            }
            else
                // Validamos contra el template
                optionStep = schemaValidateDB(instance, instance);
            
            // El caso que no haya error y sea secuencia, ejecutamos el solicitado.
            // En caso que ocurra un error se realiza el respaldo de la base y se ejecutan los restantas
            if (optionStep != (int)EnumMenuOptions.ExistsDB)
                if (!applyOptionStep(optionStep, folder, instance, false))
                    launchException(instance);
            
            return true;
        }

        /// <summary>
        /// Master is never created here. It is only validated against its template and repaired
        /// with fix or apply scripts when validation asks for it.
        /// </summary>
        private bool applyMaster()
        {
            // El empaquetado viene en minúsculas
            String folder = ParameterStatic.folderTemplates.Master;
            String instance = ParameterStatic.folderTemplates.Master;
            // optionStep: 0 - nada, 1-todo correcto, 2-fix, 3-apply, default-error.
            int optionStep = 0;

            // Validamos contra el template
            optionStep = schemaValidateDB(instance, instance);

            // El caso que no haya error y sea secuencia, ejecutamos el solicitado.
            // En caso que ocurra un error se realiza el respaldo de la base y se ejecutan los restantas
            if (optionStep != (int)EnumMenuOptions.ExistsDB)
                if (!applyOptionStep(optionStep, folder, instance, false))
                    launchException(instance);
            
            return true;
        }


        /// <summary>
        /// Turns a validation step code into an action: ok succeeds at once, fix runs the fix
        /// scripts, apply re-runs the main scripts, and any other code, notStep included, fails.
        /// Fix and apply succeed only when the validation that follows them returns ExistsDB. With
        /// isDBDirectory true, both first run the schema scripts on DB_Directory.
        /// </summary>
        private bool applyOptionStep(int step, string folder, string instance, bool isDBDirectory = true)
        {
            // optionStep: 0 - nada, 1-todo correcto, 2-fix, 3-apply, default-error.
            Boolean response = false;
            switch (step)
            {
                case (int)EnumStep.ok:
                    response = true;
                    break;
                case (int)EnumStep.fix:
                    response = (isDBDirectory) ? applyFixSchemaAndScript(folder, instance) == (int)EnumMenuOptions.ExistsDB : execFixScriptDB(folder, instance) == (int)EnumMenuOptions.ExistsDB;
                    break;
                case (int)EnumStep.apply:
                    response = (isDBDirectory) ? applySchemaAndScript(folder, instance) == (int)EnumMenuOptions.ExistsDB : execScriptDB(folder, instance) == (int)EnumMenuOptions.ExistsDB;
                    break;
                default:
                    response = false;
                    break;
            }
            return response;
        }

        /// <summary>
        /// Switches to master before the backup; applyDBDirectory ignores the result. For folder
        /// "x" and instance "Y", the file is tempBackupDB\x\Y.bak beside the executable.
        /// </summary>
        private bool backupDB(String folder, String instance)
        {
            ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Generacion de respaldo para " + instance, this);
            //Ruta
            String path = getTempPathBackup(folder, instance);
            // Cambiamos a la DB
            dbProvider.changeDB(ParameterStatic.folderTemplates.Master);
            // respaldamos la base de datos
            return dbProvider.createBackupDB(instance, path);
        }

        /// <summary>
        /// Needs the backup file made in this run. The server and logical names read from the
        /// backup must both be non-empty before the restore is attempted.
        /// </summary>
        private bool restoreDB(String folder, String instance)
        {
            ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Restaurando la instancia " + instance, this);
            //Ruta
            String path = getTempPathBackup(folder, instance, true);
            //Verificamos que el respaldo exista
            if (!File.Exists(path))
            {
                ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, "El respaldo de la instancia " + instance + " no existe", this);
                return false;
            }

            // Cambiamos a la DB
            dbProvider.changeDB(ParameterStatic.folderTemplates.Master);
            // Obtenemos el servidor y el nombre logico del respaldo
            String serverName = dbProvider.getServerName(path);
            String logName = dbProvider.getLogicalNameBackup(path);
            if (serverName.Equals(String.Empty) || logName.Equals(String.Empty))
            {
                ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, "El respaldo de la instancia " + instance + " esta incompleto", this);
                return false;
            }
            // Restauramos la base de datos
            return dbProvider.restoreDB(path, instance, instance, serverName, logName);
        }

        /// <summary>
        /// Builds exeDir\tempBackupDB\folder\instance.bak and creates the folders on the way.
        /// permissions.bat runs on tempBackupDB on every call, but on the subfolder only when that
        /// subfolder is newly created.
        /// </summary>
        private string getTempPathBackup(String folder, String instance, Boolean isRestore = false)
        {
            // Ruta del ejecutable
            string mCurrentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String folderPath = Path.Combine(mCurrentPath, "tempBackupDB");
            // Con full acces WRITE/READ
            Directory.CreateDirectory(folderPath);
            SetFullAccessPermissionsForEveryone(folderPath);
            // Ruta
            String folderbckp = Path.Combine(folderPath, folder);
            //Nombre de la DB
            String db = String.Format("{0}.bak", instance);
            if (!Directory.Exists(folderbckp))
            {
                Directory.CreateDirectory(folderbckp);
                SetFullAccessPermissionsForEveryone(folderbckp);
            }

            return Path.Combine(folderbckp, db);
        }

        /// <summary>
        /// Removes the folder's backup subfolder and everything in it. It returns false in every
        /// case, and its caller ignores the result.
        /// </summary>
        private bool deleteTempBackup(String folder, String instance)
        {
            ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Eliminacion del respaldo temporal del " + folder, this);
            //Ruta
            String path = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "tempBackupDB"), folder);
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            return false;
        }

        /// <summary>
        /// Stores and logs the message, then throws. The public entry points catch the exception
        /// and replace mError with their own message that includes it.
        /// </summary>
        private void launchException(String instance)
        {
            mError = string.Format("Error al crear la instancia {0}", instance);
            ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
            throw new Exception(mError);
        }

        /// <summary>
        /// Runs the SchemasDB inventory against DB_Directory, both for a new DB_Directory and for
        /// one reporting another schema version.
        /// </summary>
        private bool applySchemas()
        {
            ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Creacion de esquemas para DB_Directory ", this);
            //Ejecutemos los Schemas
            if (!applyScripts(ParameterStatic.folderTemplates.SchemasDB, ParameterStatic.folderTemplates.DB_Directory))
            {
                ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, "Error al ejecutar los esquemas en DBDirectory", this);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs each script listed under the folder key, in inventory order, against the given
        /// database and stops at the first failure. closeDB runs on both exits, so the next step
        /// must call changeDB again. An empty list succeeds.
        /// </summary>
        private bool applyScripts(String folder, String instance)
        {
            dbProvider.changeDB(instance);
            foreach (String file in DictionaryMapScripts.Instance.getInstanceScript(folder))
            {
                if (!dbProvider.execSimpleSqlFile(folder, file, false))
                {
                    mError = string.Format("Error en la instancia {0} con el archivo {1}", instance, file);
                    ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                    dbProvider.closeDB();
                    return false;
                }
            }
            dbProvider.closeDB();
            return true;
        }

        /// <summary>
        /// Same loop over the fix inventory, passing true to execSimpleSqlFile. A missing fix
        /// inventory gives an empty list, which succeeds without running anything.
        /// </summary>
        private bool applyFixScripts(String folder, String instance)
        {
            dbProvider.changeDB(instance);
            foreach (String file in DictionaryMapFixScripts.Instance.getInstanceScript(folder))
            {
                if (!dbProvider.execSimpleSqlFile(folder, file, true))
                {
                    mError = string.Format("Error en la instancia {0} con el archivo {1}", instance, file);
                    ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                    dbProvider.closeDB();
                    return false;
                }
            }
            dbProvider.closeDB();
            return true;
        }

        /// <summary>
        /// Runs the folder's creation script while connected to master, since the target database
        /// does not exist yet. The main inventory leaves this script out, so it does not run a
        /// second time.
        /// </summary>
        private bool createDababase(String folderName)
        {
            ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, "Creacion de la base de datos " + folderName, this);
            //En el folder más no en el archivo
            dbProvider.changeDB(ParameterStatic.folderTemplates.Master);
            if (!dbProvider.execSimpleSqlFile(folderName, ParameterStatic.fileScript.createDatabase, false))
            {
                mError = string.Format("Error al crear {0} en SQL", folderName);
                ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns notStep when a script fails, otherwise the validation code with the instance
        /// name as template.
        /// </summary>
        private Int32 execScriptDB(String folder, String instance)
        {
            // Generamos los scripts
            if (!applyScripts(folder, instance))
                return (int)EnumStep.notStep;
            // Validamos los schemas
            return schemaValidateDB(instance, instance);
        }

        /// <summary>
        /// Unlike execScriptDB, validation uses the folder name as template; for DB_Directory the
        /// folder and instance names differ.
        /// </summary>
        private Int32 execFixScriptDB(String folder, String instance)
        {
            // Generamos los scripts
            if (!applyFixScripts(folder, instance))
                return (int)EnumStep.notStep;
            // Validamos los schemas
            return schemaValidateDB(folder, instance);
        }

        /// <summary>
        /// Validation always runs from DB_Directory, so that database must already exist. Callers
        /// treat ExistsDB as success and pass any other code to applyOptionStep.
        /// </summary>
        private Int32 schemaValidateDB(String template, String instance)
        {
            ScriptApplierLog<ScriptApplier>.loggerInfo(MethodBase.GetCurrentMethod().Name, string.Format("Validacion de esquemas entre el template {0} y la instancia {1} ", template, instance), this);
            dbProvider.changeDB(ParameterStatic.folderTemplates.DB_Directory);
            return dbProvider.validateDB(template, instance);
        }

        /// <summary>
        /// Schemas run first, then the folder's scripts and validation. A schema failure returns
        /// notStep without running the scripts.
        /// </summary>
        private Int32 applySchemaAndScript(String folder, String instance)
        {
            // Instalamos los esquemas
            if (!applySchemas())
                return (int)EnumStep.notStep;

            // Installamos los scripts
            return execScriptDB(folder, instance);
        }

        /// <summary>
        /// Fix variant: runs the SchemasDB fix scripts on DB_Directory, then the folder's fix
        /// scripts and validation.
        /// </summary>
        private Int32 applyFixSchemaAndScript(String folder, String instance)
        {
            // Instalamos los esquemas
            if (!applyFixScripts(ParameterStatic.folderTemplates.SchemasDB, ParameterStatic.folderTemplates.DB_Directory))
            {
                mError = "Error al ejecutar los esquemas en DBDirectory";
                ScriptApplierLog<ScriptApplier>.loggerError(MethodBase.GetCurrentMethod().Name, mError, this);
                return (int)EnumStep.notStep;
            }
            // Installamos los scripts
            return execFixScriptDB(folder, instance);
        }

        /// <summary>
        /// Runs permissions.bat from the executable's folder with the quoted path and blocks until
        /// it exits. Its exit code is not checked.
        /// </summary>
        private void SetFullAccessPermissionsForEveryone(string directoryPath)
        {
            // Ejecutamos el archivo BAT con system.diagnostics.process
            using (Process process = Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "permissions.bat"), "\"" + directoryPath + "\""))
            {
                process.WaitForExit();
            }

        }
        #endregion
    }
}
