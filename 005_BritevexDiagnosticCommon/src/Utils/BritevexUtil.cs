/*
 * Locates an installed product through Windows registry values and configured keys, reads and
 * rewrites its key=value properties files, and drives installers and Windows services through
 * child processes. Paths build on each other: GetRegistryBasePath feeds the registry lookups,
 * GetBritevexBasePath gives the folder that holds the properties files, and
 * GetValueFromPropertyFile pulls out the SQL instance, user and password that ConfigurarServidor
 * and RestartServerBriteVexDependencies use. DownloadInstaller places an installer only when it is
 * absent. InstallProduct runs it in the first non-zero session that obtenerSesionesProcesos finds
 * and then deletes it, so a retry needs a fresh download.
 */
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Schema;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using Microsoft.ApplicationInsights.DataContracts;
using Britevex.Diagnostic.Common.Install;
using System.Text;
using Britevex.Diagnostic.Tracking;
using Britevex.Diagnostic.Common.FileSystem;

namespace Britevex.Diagnostic.Common.Utils
{
    public static class BritevexUtil
    {
        public enum ProductEnum
        {
            Contabilidad,
            Nominas,
            Comercial,
            Bancos
        }

        /// <summary>
        /// Member order matters here: GetInstallationType returns the first member whose name
        /// appears in the property value, testing Servidor, Terminal, Local and then NoDetected.
        /// </summary>
        public enum InstallationType
        {
            Servidor,
            Terminal,
            Local,
            NoDetected

        }
        /// <summary>
        /// The window choice a caller passes to InstallProduct. That method maps only Normal to a
        /// visible window and runs every other value hidden.
        /// </summary>
        public enum ProcessWindowStylePersonalizedEnum
        {
            /// <summary>
            /// The default state for the window. It is not minimized or maximized, but occurs in the normal state.
            /// </summary>
            Normal,
            Hidden,
            Minimized,
            Maximized
        }

        /// <summary>
        /// Si existe una versión más nueva de un producto, y cuál.
        /// </summary>
        public class UpdateResult
        {
            public bool ExisteNuevaVersion { get; set; }
            public string VersionNueva { get; set; }
        }

        /// <summary>
        /// Registry subkey names that are appended to the base from GetRegistryBasePath to build
        /// the keys read by GetPelvefenBasePath and GetBritevexBasePath.
        /// </summary>
        private const string PelvefenRegistryPath = "Pelvefen";
        private const string BritevexRegistryPath = @"Computación en Acción, SA CV";


        /// <summary>
        /// These are read from configuration once, while the type initializes, so a lookup that
        /// throws there surfaces as a TypeInitializationException on the first use of any member.
        /// Each setting has a 64-bit and a 32-bit form, and GetEmpresasPath picks between them by
        /// OS bitness.
        /// </summary>
        private static string DirectorioBasePelvefen_64 = ConfigUtil.Get("BaseDirectoryPelvefen_64");
        private static string DirectorioBasePelvefen_32 = ConfigUtil.Get("BaseDirectoryPelvefen_32");

        private static string BaseDirectoryContabilidad_64 = ConfigUtil.Get("BaseDirectoryContabilidad_64");
        private static string BaseDirectoryContabilidad_32 = ConfigUtil.Get("BaseDirectoryContabilidad_32");
        private static string BaseDirectoryBancos_64 = ConfigUtil.Get("BaseDirectoryBancos_64");
        private static string BaseDirectoryBancos_32 = ConfigUtil.Get("BaseDirectoryBancos_32");
        private static string BaseDirectoryBritevex_64 = ConfigUtil.Get("BaseDirectoryBritevex_64");
        private static string BaseDirectoryBritevex_32 = ConfigUtil.Get("BaseDirectoryBritevex_32");

        private static string BaseDirectoryEmpresas_64 = ConfigUtil.Get("BaseDirectoryEmpresas_64");
        private static string BaseDirectoryEmpresas_32 = ConfigUtil.Get("BaseDirectoryEmpresas_32");

        private static string DirectorioBaseBriteVex_64 = ConfigUtil.Get("DirectorioBaseBriteVex_64");
        private static string DirectorioBaseBriteVex_32 = ConfigUtil.Get("DirectorioBaseBriteVex_32");

        /// <summary>
        /// Windows service name that RestartServerBriteVexDependencies restarts when
        /// CompacServidor.properties marks the server as a service.
        /// </summary>
        private static string ServidorBritevex = "Servidor CONTPAQ i";
        private static string ServidorAplic = "Servidor de Aplicaciones";
        /// <summary>
        /// This service is restarted first, ahead of the SQL instance service, and only if it is
        /// registered.
        /// </summary>
        private static string SqlBrowser = "SQLBrowser";

        private static string FormatosDig = "Formatos Digitales";
        /// <summary>
        /// Lower-case fragments tested against the lower-cased installer path in InstallProduct. A
        /// path that contains any of them gets its arguments passed without the extra surrounding
        /// quotes.
        /// </summary>
        private static string[] components = { "servidor de aplicaciones", "administrador de documentos digitales", "formatos digitales", "componentes" };
        private static string runas = "runas";

        public static InstallationType GetInstallationType(string PathProduct)
        {
            // Reads aplicacion.instalacion and returns the first InstallationType whose name
            // occurs in that value, using a case-sensitive substring test. For example, "Terminal"
            // yields Terminal, while "terminal" or a missing key (which gives an empty string)
            // yields NoDetected. A missing file makes File.ReadAllLines throw, and that exception
            // is rethrown as is.
            try
            {
                string strLocationInstallation = GetValueFromPropertyFile(PathProduct, "aplicacion.instalacion"); //Obtiene la cadena Completa de aplicacion.instalacion
                foreach (var types in Enum.GetValues(typeof(InstallationType))) //Obtiene los valores de la enumeración.
                {
                    if (strLocationInstallation.Contains(types.ToString())) //Valida si el Typo de instalación es alguno de los 3 encontrados. 
                    {
                        return((BritevexUtil.InstallationType)types);
                    }
                }
                return BritevexUtil.InstallationType.NoDetected;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Metodo para decidir si el servidor está instalado como servicio o ejecutable
        /// </summary>
        /// <param name="PathCompacServidor">El path del archivo donde se consulta la info.</param>
        /// <returns>Devuelve un boolean</returns>
        public static bool IsServerBritevexInstalledAsService(string PathCompacServidor)
        {
            try
            {
                // Only the text "true", in any letter case, counts as a service. A missing key
                // gives an empty string and so reads as an executable install.
                if (GetValueFromPropertyFile(PathCompacServidor, "servidor.servicio").ToLower() == "true") //Validación para decidir si es ejecutable o servicio
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static string GetSqlInstance(string optional = "")
        {
            try
            {
                // optional names a subfolder between the base folder and Contpaq.properties. An
                // empty optional is dropped by Path.Combine, leaving base\Contpaq.properties.
                return GetValueFromPropertyFile(GetBritevexServerPropertiesFilePath(optional), "user.instancia");
            }
            catch
            {
                throw;
            }
        }

        public static string GetSQLInfoNominas(string RegistryPath, string TargetString)
        {
            try
            {
                // The file name is fixed, so RegistryPath must be the folder that contains it.
                var result = GetValueFromPropertyFile(Path.Combine(RegistryPath, "BriteVexNOMINAS.properties"), TargetString);
                if (TargetString == "Servidor")
                {
                    // For the Servidor key, only the text after the first backslash is kept, so
                    // "HOST\INST" becomes "INST". With no backslash, IndexOf gives -1, the start
                    // becomes 0 and the whole value is returned.
                    result = result.Substring(result.IndexOf("\\", 0) + 1);
                }
                return result;
            }
            catch
            {
                throw;
            }
        }

        public static string GetSqlUser(string optional = "")
        {
            try
            {
                // Same lookup as GetSqlInstance, reading user.nombre from the same file.
                return GetValueFromPropertyFile(GetBritevexServerPropertiesFilePath(optional), "user.nombre");
            }
            catch
            {
                throw;
            }

        }

        public static string GetSqlPassword(string optional = "")
        {
            string result = null;
            try
            {
                // The stored value goes to CallDecryptAPI together with this machine's DNS host
                // name. A missing key means the empty string is what gets passed along.
                string encryptedPassword = GetValueFromPropertyFile(GetBritevexServerPropertiesFilePath(optional), "user.password");
                result = EncryptDecrypt.CallDecryptAPI(encryptedPassword, Dns.GetHostName());
                result = result ?? encryptedPassword; //En caso de no poderse, se devuelve sin dencrptar
            }
            catch
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Returns the trimmed text after the first '=' on the first line that contains
        /// targetString anywhere; for target "user.password", the line "user.password = a=b" gives
        /// "a=b". Matching is a plain substring test, so a longer key or a commented line
        /// containing the target wins if it comes first. An empty string comes back when no line
        /// matches or when the first matching line has no '='.
        /// </summary>
        public static string GetValueFromPropertyFile(string path, string targetString)
        {
            try
            {
                // On .NET Core and later, code page 1252 only becomes available after
                // CodePagesEncodingProvider is registered, and bytes above 127, such as accented
                // letters, are decoded with that page.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                Encoding encoding = Encoding.GetEncoding(1252);//Convert file to ISO-8859-1
                var result = File.ReadAllLines(path, encoding).ToList().FirstOrDefault(x => x.Contains(targetString));
                if (result != null && result.Contains('='))
                {
                    return result.Split(new[] { '=' }, 2)[1].Trim();
                }
            }
            catch
            {
                throw;
            }
            return "";
        }

        /// <summary>
        /// Función generica para obtener propiedades de un properties
        /// </summary>
        /// <param name="patternString">Patrón que deben cumplir las líneas buscadas</param>
        public static List<string> GetValuesFromPropertyFile(string path, string patternString)
        {
            try
            {

                // Unlike GetValueFromPropertyFile, this reads with File.ReadAllLines' default
                // encoding. It keeps every line where patternString matches anywhere as a regular
                // expression and that contains an '='. Each kept line yields its trimmed text
                // after the first '=', in file order, with duplicates kept. An invalid pattern
                // makes Regex.IsMatch throw while the list is being built.
                var result = File.ReadAllLines(path).Where(s => System.Text.RegularExpressions.Regex.IsMatch(s, patternString) && s.Contains("="));
                if (result != null)
                {
                    return result.Select(s => s.Split(new[] { '=' }, 2)[1].Trim()).ToList();
                }

            }
            catch (Exception)
            {
                throw;
            }
            return null;
        }


        /// <summary>
        /// Valores de InstallServiceSupportProcess y SynkWithWOpen ("1" o "0") en el appSettings
        /// del archivo .config del servicio de Comercial Start / Pro; vacío el que no está.
        /// </summary>
        public static Tuple<string, string> GetValidateChecksSProWOpen(string configPath)
        {
            // Loads the whole XML file and flattens every add element under every appSettings
            // element, so keys from several appSettings sections are searched together. A missing
            // or malformed file makes XDocument.Load throw, and nothing here catches it.
            var settings = System.Xml.Linq.XDocument.Load(configPath).Descendants("appSettings").SelectMany(x => x.Elements("add"));
            // The first add with a matching key attribute wins. A missing key or a missing value
            // attribute gives an empty string instead of null.
            string Value(string key) => settings.FirstOrDefault(x => (string)x.Attribute("key") == key)?.Attribute("value")?.Value ?? "";

            return Tuple.Create(Value("InstallServiceSupportProcess"), Value("SynkWithWOpen"));
        }

        /// <summary>
        /// Rewrites the file in place, changing only lines whose whole text equals valueToChange
        /// when case is ignored; partial matches are left as they are. So both arguments are whole
        /// lines, e.g. "servidor.servicio=false" and "servidor.servicio=true", and productPath is
        /// the file itself.
        /// </summary>
        public static void SetValueFromPropertyFile(string valueToChange, string newValue, string productPath)
        {
            try
            {
                string appendTxt = string.Empty;
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                Encoding encoding = Encoding.GetEncoding(1252);//Convert file to ISO-8859-1
                // All lines must be read before the writer opens, because a StreamWriter with
                // append set to false truncates the file immediately.
                string[] txtLines = File.ReadAllLines(productPath, encoding);
                using (StreamWriter outputFile = new StreamWriter(productPath, false, encoding))
                {
                    for (int i = 0; i < txtLines.Length; i++)
                    {
                        string currentTxtLine = txtLines[i];
                        if (currentTxtLine.ToLower() == valueToChange.ToLower())
                        {
                            currentTxtLine = currentTxtLine.Replace(valueToChange, newValue);

                        }
                        // Every line is written back with the writer's line ending, so the file is
                        // rewritten even when no line matched.
                        outputFile.WriteLine(currentTxtLine);
                    }
                }

            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Metodo para obtener la ruta de empresas de un producto
        /// </summary>
        public static string GetEmpresasPath()
        {
            string directoryPath = string.Empty;
            try
            {
                // Chooses the 64-bit or 32-bit configured registry key by OS bitness and reads its
                // DIRECTORIOEMPRESAS value.
                directoryPath = InstallUtil.GetInfoFromRegistryValue(
                        (Environment.Is64BitOperatingSystem) ? BaseDirectoryEmpresas_64 : BaseDirectoryEmpresas_32
                    , "DIRECTORIOEMPRESAS");
            }
            catch
            {
                throw;
            }
            return directoryPath;
        }

        /// <summary>
        /// Metodo para obtener las sesiones activas en el equipo
        /// </summary>
        /// <returns>Regresa una lista de sesiones</returns>
        public static List<int> obtenerSesionesProcesos()
        {
            // Collects the distinct session numbers of running processes by parsing tasklist's
            // fixed-width text output. InstallProduct uses the first entry.
            List<int> sesiones = new List<int>();
            try
            {

                using (Process compatqi = new Process())
                {
                    compatqi.StartInfo.FileName = "tasklist.exe";
                    // The filter excludes session 0. An empty list therefore means either no other
                    // session had processes or the command failed.
                    compatqi.StartInfo.Arguments = "/fi \"SESSION ne 0\"";
                    compatqi.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    compatqi.StartInfo.UseShellExecute = false;
                    compatqi.StartInfo.RedirectStandardOutput = true;
                    compatqi.StartInfo.RedirectStandardError = true;
                    compatqi.StartInfo.Verb = runas;//"runas"
                    compatqi.Start();
                    // Both streams are read to the end before WaitForExit, so the child is not
                    // left blocked writing to a redirected pipe.
                    var salida = compatqi.StandardOutput.ReadToEnd();
                    var salidaError = compatqi.StandardError.ReadToEnd();
                    if (!string.IsNullOrEmpty(salida))
                    {
                        List<string> salidas = salida.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList();
                        foreach (var salid in salidas)
                        {
                            // Takes the 11 characters that start at column 52 of each long enough
                            // line and keeps those that parse as an integer, so header and
                            // separator lines drop out. Numbers are kept in first-seen order
                            // without repeats.
                            if (salid.Length >= 52)
                            {
                                var cadenaFinal = salid.Substring(52, 11);
                                int numero = 0;
                                if (int.TryParse(cadenaFinal, out numero))
                                {
                                    if (!sesiones.Contains(numero))
                                        sesiones.Add(numero);

                                }
                            }
                        }
                    }
                    compatqi.WaitForExit();
                }
            }
            catch (Exception)
            {
                // Any failure is logged at Information level and swallowed, and the sessions
                // gathered up to that point are returned.
                TrackingUtil.TrackTrace(new TraceTelemetry
                {
                    Message = string.Format($"No fue posible obtener las sesiones con el comando qwinsta.exe"),
                    Timestamp = DateTime.Now,
                    SeverityLevel = SeverityLevel.Information
                });
                
            }
            return sesiones;
        }

        /// <summary>
        /// Instala un producto sistema en un PC destino
        /// </summary>
        /// <param name="installerWithPath">Path del instalador incluyendo el archivo con extensión</param>
        /// <param name="arguments">Argumentos de ejecución de instalador</param>
        public static bool InstallProduct(string installerWithPath, string arguments, ProcessWindowStylePersonalizedEnum windowsStyle = ProcessWindowStylePersonalizedEnum.Hidden)
        {
            try
            {
                var stopwatch = Stopwatch.StartNew(); //Se usa para la telemetria custom
                ProcessWindowStyle windowsStyleFromProcess;
                // Only Normal maps to a visible window. Hidden, Minimized, Maximized and any other
                // value run the launcher hidden.
                switch (windowsStyle)
                {
                    case ProcessWindowStylePersonalizedEnum.Normal:
                        windowsStyleFromProcess = ProcessWindowStyle.Normal;
                        break;
                    case ProcessWindowStylePersonalizedEnum.Hidden:
                        windowsStyleFromProcess = ProcessWindowStyle.Hidden;
                        break;
                    case ProcessWindowStylePersonalizedEnum.Minimized:
                        windowsStyleFromProcess = ProcessWindowStyle.Hidden;
                        break;
                    case ProcessWindowStylePersonalizedEnum.Maximized:
                        windowsStyleFromProcess = ProcessWindowStyle.Hidden;
                        break;
                    default:
                        windowsStyleFromProcess = ProcessWindowStyle.Hidden;
                        break;
                }
                // The installer runs in an interactive session taken from tasklist. When none is
                // found, the plain Exception thrown here is logged as ERR_INSTALL_PRODUCT by the
                // catch below and rethrown.
                List<int> sesiones = obtenerSesionesProcesos();
                if (sesiones.Count == 0)
                    throw new Exception();
                if (!components.Any(installerWithPath.ToLowerInvariant().Contains)) //Es decir, si la ruta del instalador NO contiene alguna palabra de la lista.
                {
                    // Wraps the whole argument string in a single pair of quotes, so /s /v becomes
                    // "/s /v". The two added characters count toward the 250 limit checked below.
                    arguments = "\"" + arguments + "\"";
                }
                using (Process compatqi = new Process())
                {
                    // The first session seen in tasklist output is used, which need not be the
                    // console session.
                    int playUser = sesiones[0];
                    string playExecutable = Path.Combine(GetPelvefenBasePath(),"PSTools", "PsExec.exe");
                    // PsExec runs the quoted installer path followed by the arguments in session
                    // playUser (-i) with an elevated token (-h), accepting its licence prompt
                    // (-accepteula).
                    string playArguments = $@" -i {playUser} -h -accepteula ""{installerWithPath}"" {arguments}";
                    // Counts the characters of the possibly quoted arguments. Past 250, the full
                    // command is written to Installer.bat under the base folder, replacing any
                    // earlier copy, and PsExec runs that file through cmd /c instead.
                    if (arguments.Count() > 250)
                    {
                        string newBatFileName = Path.Combine(GetPelvefenBasePath(), "Installer.bat");
                        FileSystemUtil fs = new FileSystemUtil();
                        if(fs.FileExists(newBatFileName))
                        {
                            fs.DeleteFile(newBatFileName);
                        }
                        fs.CreateTextFile(newBatFileName, "\"" + installerWithPath + "\" " + arguments);
                        playArguments = $@" -i {playUser} -h -accepteula cmd /c ""{newBatFileName}""";
                        TraceTelemetry trace = new TraceTelemetry();
                        trace.Message = "Generación de archivo bat " + newBatFileName + " : " + "\"" + installerWithPath + "\" " + arguments;
                        trace.Timestamp = DateTime.Now;
                        trace.SeverityLevel = SeverityLevel.Information;
                        TrackingUtil.TrackTrace(trace);
                    }

                    TrackingUtil.TrackTrace(new TraceTelemetry
                    {
                        Message = "Ejecución de proceso " + playExecutable + " " + playArguments,
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });
                    compatqi.StartInfo.FileName = playExecutable;
                    compatqi.StartInfo.Arguments = playArguments;
                    compatqi.StartInfo.WindowStyle = windowsStyleFromProcess;
                    compatqi.StartInfo.UseShellExecute = false;
                    compatqi.StartInfo.RedirectStandardOutput = true;
                    compatqi.StartInfo.RedirectStandardError = true;
                    compatqi.StartInfo.Verb = runas;
                    compatqi.Start();
                    // Both output texts are captured before waiting and end up in the failure
                    // trace below.
                    var salida = compatqi.StandardOutput.ReadToEnd();
                    var salidaError = compatqi.StandardError.ReadToEnd();
                    compatqi.WaitForExit();
                    stopwatch.Stop();
                    // Exit codes 0 and 3010 both count as success and are logged as an Install
                    // event with the elapsed milliseconds. Any other code logs a trace with the
                    // code and the output, and returns false without throwing.
                    if (compatqi.ExitCode == 0 || compatqi.ExitCode == 3010)// es 3010 para fields
                    {
                        // Takes the text after the last backslash, so C:\Temp\setup.exe is
                        // reported as SETUP.EXE. A path written only with forward slashes stays
                        // whole.
                        var installerName = installerWithPath.Substring(installerWithPath.LastIndexOf("\\") + 1);
                        TrackingUtil.TraceEvent(new EventTelemetry
                        {
                            Name = EventTracesType.Install.ToString(),
                            Timestamp = DateTimeOffset.Now,                            
                            Properties = { { "nombreInstalador", installerName.ToUpper() } },
                            Metrics = { ["processingTime"] = stopwatch.Elapsed.TotalMilliseconds }
                        });
                        return true;
                    }
                    else
                    {
                        TrackingUtil.TrackTrace(new TraceTelemetry
                        {
                            Message = string.Format($"No fue posible instalar el producto, código de error {compatqi.ExitCode}: {salidaError} - {salida}"),
                            Timestamp = DateTime.Now,
                            SeverityLevel = SeverityLevel.Information
                        });
                        return false;
                    }
                }


            }
            catch (Exception exception)
            {
                // Launch and setup failures are logged as Critical together with the installer
                // path and then rethrown. The finally block runs before the exception leaves the
                // method.
                TrackingUtil.TrackException(new ExceptionTelemetry
                {
                    Timestamp = DateTime.Now,
                    ProblemId = ExceptionsCatalog.ERR_INSTALL_PRODUCT,
                    Message = string.Format($"Error al instalar el producto {installerWithPath}"),
                    Exception = exception,
                    SeverityLevel = SeverityLevel.Critical
                });
                throw exception;
            }
            finally
            {
                try
                {
                    // The installer file is deleted after every attempt, whether it succeeded,
                    // failed or threw, so DownloadInstaller finds it missing next time and fetches
                    // it again. Errors during the delete are ignored so they never replace the
                    // method's result or exception.
                    if (File.Exists(installerWithPath))
                        File.Delete(installerWithPath);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Download britevex product installer
        /// </summary>
        /// <param name="systemVersionId">Guid of product version</param>
        /// <param name="installerName">Installer name with extension</param>
        /// <param name="throwOnError">False while more attempts follow: a failure is only logged</param>
        public static void DownloadInstaller(Guid systemVersionId, string installerName, bool throwOnError = true)
        {
            try
            {
                // installerName must be a full path. A bare file name makes GetDirectoryName
                // return an empty string, which CreateDirectory rejects with an ArgumentException.
                Directory.CreateDirectory(Path.GetDirectoryName(installerName));
                // An existing file at that path is reused, and then no download happens and no
                // trace is written.
                if (!File.Exists(installerName))
                {
                    BlobStorageUtil blobProducts = new BlobStorageUtil();
                    // The blob is looked up by its file name under the version Guid in lower case.
                    // It is saved into the folder obtained by removing the file name text from the
                    // path, which keeps the trailing separator.
                    blobProducts.DownloadUWithURLByFileName(Path.GetFileName(installerName), systemVersionId.ToString().ToLower(), installerName.Replace(Path.GetFileName(installerName), ""));
                    TrackingUtil.TrackTrace(new TraceTelemetry
                    {
                        Message = string.Format($"El archivo {installerName} se descargó correctamente"),
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });
                }
            }
            catch (Exception ex) when (!throwOnError)
            {
                TrackingUtil.TrackException(new ExceptionTelemetry { Message = ex.Message, Exception = ex, Timestamp = DateTime.Now, SeverityLevel = SeverityLevel.Error });
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static string GetConnectionStringMaster(string IpServer, string Instance, string User, string Password)
        {
            // Values are concatenated as given, so HOST, INST, sa and pw give "Data Source
            // =HOST\INST; Initial Catalog = master; User ID = sa; Password =pw".
            return @"Data Source =" + IpServer + "\\" + Instance +
                "; Initial Catalog = master; User ID = " + User +
                "; Password =" + Password;
        }

        /// <summary>
        /// Obtiene el PATH BASE del Registro de Windows de Pelvefen
        /// </summary>
        private static string GetRegistryBasePath()
        {
            // Path.Combine joins with a backslash on Windows, which turns it into a registry key
            // builder here. On a 64-bit OS, the WOW6432Node view is chosen whatever the bitness of
            // the running process.
            string path = "Software";
            if (Environment.Is64BitOperatingSystem)
            {
                path = Path.Combine(path, "WOW6432Node");
            }
            return path;
        }

        /// <summary>
        /// Obtiene el path del Registro de Windows para Britevex
        /// </summary>
        public static string GetBritevexRegistryPath()
        {
            // The product subkeys tried by GetBritevexBasePath sit under the key built here.
            string path = Path.Combine(GetRegistryBasePath(), BritevexRegistryPath);
            return path;
        }

        /// <summary>
        /// Obtiene el directorio de base donde está instalado Pelvefen
        /// </summary>
        /// <returns>String con el directorio</returns>
        public static string GetPelvefenBasePath()
        {
            string directoryBase = string.Empty;
            try
            {
                directoryBase = InstallUtil.GetInfoFromRegistryValue(Path.Combine(GetRegistryBasePath(), PelvefenRegistryPath), "InstallLocation");
               

            }
            catch (Exception exception)
            {
                throw exception;
            }
            return directoryBase;
        }

        public static string GetHojaElectronicaVersion()
        {
            try
            {
                var apps = InstallUtil.GetInstalledApps();
            }
            catch (Exception exception)
            {
                throw exception;
            }

            return "";
        }

        /// <summary>
        /// Obtiene la dirección base donde reside producto Britevex
        /// </summary>
        /// <returns>Regresa un string con el directorio base</returns>
        public static string GetBritevexBasePath()
        {
            string directoryBase = string.Empty;
            string registryPath = string.Empty;
            try
            {
                // Tries DIRECTORIOBASE on the main key and then on three product subkeys in turn,
                // stopping at the first value that is not null. If all four give null, null is
                // returned; GetBritevexServerPath then throws inside Path.Combine, while
                // GetCompacServerPropertiesFilePath returns null.
                registryPath = GetBritevexRegistryPath();
                directoryBase = InstallUtil.GetInfoFromRegistryValue(registryPath,
                        "DIRECTORIOBASE");
                if (directoryBase != null)
                {
                    // The main key may point into either product folder, so both names are removed
                    // with a case-sensitive Replace that strips every occurrence. For example,
                    // D:\Apps\Contabilidad becomes D:\Apps\.
                    directoryBase = directoryBase.Replace("Contabilidad", "");
                    directoryBase = directoryBase.Replace("COMERCIAL", "");
                }
                if (directoryBase == null)
                {
                    directoryBase = InstallUtil.GetInfoFromRegistryValue(@registryPath + @"\CONTPAQ i", "DIRECTORIOBASE");
                    if (directoryBase != null)
                        directoryBase = directoryBase.Replace("Contabilidad", "");
                }
                if (directoryBase == null)
                {
                    directoryBase = InstallUtil.GetInfoFromRegistryValue(@registryPath + @"\CONTPAQ i BANCOS", "DIRECTORIOBASE");
                    if (directoryBase != null)
                        directoryBase = directoryBase.Replace("Bancos", "");
                }
                if (directoryBase == null)
                {
                    directoryBase = InstallUtil.GetInfoFromRegistryValue(@registryPath + @"\CONTPAQ I COMERCIAL", "DIRECTORIOBASE");
                    if (directoryBase != null)
                        directoryBase = directoryBase.Replace("COMERCIAL", "");
                }

            }
            catch (Exception exception)
            {
                throw exception;
            }
            return directoryBase;
        }


        public static string GetBritevexServerPath()
        {
            var directoryBase = string.Empty;
            try
            {
                directoryBase = GetBritevexBasePath();
                // A null base makes Path.Combine throw ArgumentNullException, which is then
                // rethrown.
                directoryBase = Path.Combine(directoryBase,
                        "Servidor");
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return directoryBase;
        }

        /// <summary>
        /// Obtiene la dirección del archivo de propiedades Contpaq.properties
        /// </summary>
        /// <returns>Regresa la dirección</returns>
        public static string GetBritevexServerPropertiesFilePath(string optional="")
        {
            var fileProperties = string.Empty;
            try
            {
                fileProperties = GetBritevexBasePath();
                // Contpaq.properties is expected at base\optional, not in the Servidor folder that
                // ValidatePropertiesFiles checks.
                fileProperties = Path.Combine(fileProperties,optional, "Contpaq.properties");
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return fileProperties;
        }

        /// <summary>
        /// Obtiene la dirección del archivo de propiedades de CompacServidor.properties
        /// </summary>
        public static string GetCompacServerPropertiesFilePath(string optional="")
        {
            var fileProperties = string.Empty;
            try
            {
                fileProperties = GetBritevexBasePath();
                // Unlike the sibling path methods, a null base here returns null instead of
                // throwing, so callers have to check for it.
                if(fileProperties!=null)
                    fileProperties = Path.Combine(fileProperties, optional, "Servidor", "CompacServidor.properties");
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return fileProperties;
        }

        /// <summary>
        /// Metodo para validar los archivo de configuración
        /// </summary>
        public static bool ValidatePropertiesFiles()
        {
            string PathFilePropertiesContpaq = "Contpaq.properties";
            string PathFilePropertiesServer = "CompacServidor.properties";
            string PathCompleteFilePropertiesContpaq = null;
            string PathCompleteFilePropertiesCompac = null;
            try
            {
                //Validación de contpaq.properties
                PathCompleteFilePropertiesContpaq = Path.Combine(GetBritevexServerPath(), PathFilePropertiesContpaq);
                if (!File.Exists(PathCompleteFilePropertiesContpaq))
                {
                    return false;
                }

                // A key counts as empty when its line is absent, has no '=', or has only spaces
                // after it, because GetValueFromPropertyFile returns an empty string in each of
                // these cases.
                if (GetValueFromPropertyFile(PathCompleteFilePropertiesContpaq, "user.instancia").Equals(String.Empty))
                    return false;
                if (GetValueFromPropertyFile(PathCompleteFilePropertiesContpaq, "user.nombre").Equals(String.Empty))
                    return false;

                //Validación CompacServidor.properties
                PathCompleteFilePropertiesCompac = Path.Combine(GetBritevexServerPath(), PathFilePropertiesServer);
                if (!File.Exists(PathCompleteFilePropertiesCompac))
                {
                    return false;
                }
                if (GetValueFromPropertyFile(PathCompleteFilePropertiesCompac, "servidor.servicio").Equals(String.Empty))
                    return false;

            }
            catch (Exception exception)
            {
                throw exception;
            }
            return true;
        }


        public static bool CreateBritevexService(string serviceName, string installerNameWithPath)
        {
            try
            {
                using (Process compatqi = new Process())
                {
                    compatqi.StartInfo.FileName = "sc";
                    // sc creates the service with automatic start and a dependency on SQLBrowser.
                    // Double quotes are stripped from each value before it is wrapped in quotes,
                    // and a null value becomes empty text in string.Format.
                    compatqi.StartInfo.Arguments = string.Format("create \"{0}\" binpath= \"{1}\" depend= SQLBrowser start= auto", serviceName?.Replace("\"", ""), installerNameWithPath?.Replace("\"", ""));
                    compatqi.StartInfo.UseShellExecute = false;
                    compatqi.StartInfo.RedirectStandardOutput = true;
                    compatqi.Start();
                    compatqi.WaitForExit();
                    // The result depends only on sc's exit code: 0 gives true and anything else
                    // gives false.
                    if (compatqi.ExitCode != 0)
                    {
                        return false;
                    }
                    else
                        return true;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
        /// <summary>
        /// Metodo para reiniciar los servicios dependientes del servidor Britevex
        /// </summary>
        /// <param name="PathCompacServidor">El path del archivo de configuración del servidor britevex</param>
        /// <param name="sqlServiceName">Servicio de la instancia SQL del servidor; sin él, el de la instancia del producto</param>
        public static void RestartServerBriteVexDependencies(string PathCompacServidor, string sqlServiceName = null)
        {
            // Each restart gets 60000 as its timeout. The order is SQLBrowser, then the instance's
            // SQL Server service, then the server service.
            int timeSpanForRestart = 60000; //1 minuto de espera para RESTART
            try
            {
                var windowsService = new WindowsServiceUtil();
                if (windowsService.ServiceExists(SqlBrowser))
                {
                    windowsService.RestartService(SqlBrowser, timeSpanForRestart);
                }

                // Builds the display name from user.instancia in the base Contpaq.properties, so
                // instance INST gives "SQL Server (INST)". That name is resolved to a service name
                // only when the caller passed none.
                string optional = "SQL Server (" + GetSqlInstance("") + ")";
                sqlServiceName = sqlServiceName ?? windowsService.GetServiceName(optional);
                if (windowsService.ServiceExists(sqlServiceName))
                {
                    windowsService.RestartService(sqlServiceName, timeSpanForRestart);
                }

                // The server service is restarted only when CompacServidor.properties has
                // servidor.servicio set to true. An executable install is not touched.
                if (IsServerBritevexInstalledAsService(PathCompacServidor))
                {
                    //Restart de servicio de Britevex
                    if (windowsService.ServiceExists(ServidorBritevex))
                    {
                        windowsService.RestartService(ServidorBritevex, timeSpanForRestart);
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Metodo para ejecutar InstallConfig.exe en la Ruta de Servidor Britevex
        /// </summary>
        /// <param name="installationType">Parametro Enumerable</param>
        /// <param name="pathInstallConfig">El path del ejecutable a configurar</param>
        /// <param name="optional">El sufijo de la carpeta donde se encuentra contpaq.properties y CompacServidores.properties</param>
        public static void ConfigurarServidor(InstallationType installationType,string pathInstallConfig, string optional)
        {
            try
            {
                // is64 chooses between Framework64 and Framework under the Windows folder.
                string is64 = Environment.Is64BitOperatingSystem ? "64" : "";
                var directorioTemporal = Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                                            "Microsoft.NET","Framework"+ is64, "v4.0.30319" ,
                                            "Temporary ASP.NET Files"
                                        });
                // When the folder is missing, CreateDirectory is called on a subfolder inside it,
                // and that call creates the missing parent as well.
                if (!Directory.Exists(directorioTemporal))
                {
                    Directory.CreateDirectory(Path.Combine(directorioTemporal, "Temporary ASP.NET Files"));
                }

                const string PS = "Saci_BriteVex";
                // Reads DIRECTORIOBASE from the native key first and from the WOW6432Node key
                // second. If both are absent, Path.Combine receives null and throws, and the
                // exception leaves through the outer catch.
                string registryPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Computación en Acción, SA CV\CONTPAQ I Servidor de Aplicaciones\", "DIRECTORIOBASE", null) ?? (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Computación en Acción, SA CV\CONTPAQ I Servidor de Aplicaciones\", "DIRECTORIOBASE", null); //Puede ser 64 o 32
                registryPath = Path.Combine(registryPath, @"Servidor de Aplicaciones\");
                string libreriaNeutra = Path.Combine(registryPath , "saci.exe");
                

                // Installs Saci_BriteVex if it is absent, points its binary at saci.exe and asks
                // it to stop before InstallConfig_FP.exe runs; it is started again afterwards. Any
                // error in this block is swallowed and configuration goes ahead.
                try
                {
                    var windowsService = new WindowsServiceUtil();
                    if (!windowsService.ServiceExists(PS))
                    {
                        windowsService.InstallService(PS, libreriaNeutra, "");
                    }
                    ServiceWindowsDirect.SetWindowsServicePath(PS, libreriaNeutra);
                    ServiceController sc = new ServiceController(PS);
                    if (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        sc.Stop();
                    }
                }
                catch
                {
                }

                using (Process compatqi = new Process())
                {
                    List<string> arguments = new List<string>();
                    string var1 = null;
                    string var2 = null;
                    // Local and Servidor pass the server, user and password and then 1 1; Terminal
                    // passes only 1 0; NoDetected passes nothing. So instance INST, user sa and
                    // password pw give localhost\INST sa pw 1 1.
                    switch (installationType)
                    {
                        case InstallationType.Local:
                            arguments.Add(@"localhost\" + GetSqlInstance(optional));
                            arguments.Add(GetSqlUser(optional));
                            arguments.Add(GetSqlPassword(optional));
                            var1 = "1";
                            var2 = "1";
                            break;
                        case InstallationType.Servidor:
                            arguments.Add(@"localhost\" + GetSqlInstance(optional));
                            arguments.Add(GetSqlUser(optional));
                            arguments.Add(GetSqlPassword(optional));
                            var1 = "1";
                            var2 = "1";
                            break;
                        case InstallationType.Terminal:
                            var1 = "1";
                            var2 = "0";
                            break;
                        default:
                            break;
                    }
                    if (var1 != null && var2 != null)
                    {
                        arguments.Add(var1);
                        arguments.Add(var2);
                    }
                    compatqi.StartInfo.FileName = Path.Combine(registryPath,"InstallConfig_FP.exe");
                    compatqi.StartInfo.UseShellExecute = false;
                    
                    // Arguments are joined with single spaces and no quoting, so a value that
                    // contains a space arrives as several arguments.
                    compatqi.StartInfo.Arguments = String.Join(" ", arguments.Select(a => a.ToString()).ToList());
                    compatqi.StartInfo.RedirectStandardOutput = true;

                    compatqi.StartInfo.Verb = runas;
                    compatqi.Start();
                    compatqi.WaitForExit();
                    // Whatever the tool's exit code, the service is started if it is stopped, and
                    // the trace reports var1 and var2.
                    ServiceController sc = new ServiceController(PS);
                    if (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        sc.Start();
                    }
                    TrackingUtil.TrackTrace(new TraceTelemetry
                    {
                        Message = string.Format($"Se configuró correctamente el servidor con el archivo {"InstallConfig"} como {var1} {var2}"),
                        Timestamp = DateTime.Now,
                        SeverityLevel = SeverityLevel.Information
                    });
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// La característica .NET Framework 3.5 de Windows está habilitada (NDP\v3.5, Install = 1).
        /// </summary>
        public static bool IsEnabledNetFx35()
        {
            // Any value other than the text "1" reads as disabled.
            return new WindowsRegistry.RegistryUtil().Read(Registry.LocalMachine, @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "Install") == "1";
        }

        /// <summary>
        /// Función para obtener si el equipo es una maquina virtual (VirtualBox) o física
        /// </summary>
        /// <returns> Retorna un booleano indicando si es virtual o no</returns>
        public static bool IsVirtualMachine()
        {
            try
            {
                using (Process compatqi = new Process())
                {
                    // Runs DetectaEquipo.exe with no arguments and without capturing output, and
                    // judges only its exit code. Any code other than 1 gives false, and a failure
                    // to start it is rethrown.
                    compatqi.StartInfo.FileName = Path.Combine(GetPelvefenBasePath(),@"DetectaEquipo.exe");
                    compatqi.StartInfo.UseShellExecute = false;
                    compatqi.StartInfo.Verb = runas;
                    compatqi.Start();
                    compatqi.WaitForExit();

                    if (compatqi.ExitCode == 1) //1 = Virtual 
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Metodo para instalar el servicio de AppKey Server, solo en un ambiente virtual
        /// </summary>
        /// <param name="InstallerPathWithName">El path del ejecutable AppKeyServer</param>
        /// <param name="installationType">Tipo de instalador</param>
        /// <returns>Regresa un booleano, indicando si se realizó correctamente la instalación o no</returns>
        public static bool InstallCommonLicenceServer(string InstallerPathWithName, InstallationType installationType)
        {
            try
            {
                var windowsService = new WindowsServiceUtil();

                //Solo servidor y local, no terminales
                if (installationType != InstallationType.Terminal && !windowsService.ServiceExists("AppKeyLicenseServer_Comun") && IsVirtualMachine())
                {
                    using (Process compatqi = new Process())
                    {
                        compatqi.StartInfo.FileName = InstallerPathWithName;
                        compatqi.StartInfo.Arguments = "/install /Silent";
                        compatqi.StartInfo.UseShellExecute = false; //Muestra la consola
                        compatqi.StartInfo.Verb = runas;
                        compatqi.Start();
                        compatqi.WaitForExit();
                        // The exit code is captured before the service is restarted with a 50000
                        // timeout. The restart happens whatever the code, and an exception from it
                        // propagates in place of the result.
                        int exitCode = compatqi.ExitCode;
                        windowsService.RestartService("AppKeyLicenseServer_Comun",50000);
                        if (exitCode == 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                    return true;
            }
            catch
            {
                throw;
            }

        }
    }
}
