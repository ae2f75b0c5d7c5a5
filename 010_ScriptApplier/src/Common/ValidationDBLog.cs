/*
 * Keeps a separate log file, ValidationDBLog.txt, beside the executing assembly. Each call to one
 * of the three level methods appends a single formatted line and releases the file at once. Being
 * internal, it is reachable only from this assembly.
 */
using System;
using System.IO;
using System.Reflection;
using SaciLog;

namespace ScriptApplier.Common
{
    internal class ValidationDBLog<T>
    {
        /// <summary>
        /// Computed once per closed generic type by the static constructor; every T resolves to the
        /// same file path.
        /// </summary>
        static string pathLog;
        enum EventType
        {
            Critical,
            Error,
            Info
        }

        static ValidationDBLog()
        {
            pathLog = string.Empty;
            pathLog = getTmpPath();
        }

        public static void loggerCritital(string method, string msg, T value)
        {
            writeToFile(method, EventType.Critical, msg, value);
        }

        public static void loggerError(string method, string msg, T value)
        {
            writeToFile(method, EventType.Error, msg, value);
        }

        public static void loggerInfo(string method, string msg, T value)
        {
            writeToFile(method, EventType.Info, msg, value);
        }

        private static void writeToFile(string method, EventType eventType, string msg, T value)
        {
            try
            {
                using (StreamWriter outputFile = new StreamWriter(pathLog, true))
                {
                    // The runtime type of value names the line's source, so a null value throws
                    // here and is routed to the catch.
                    outputFile.WriteLine(string.Format("{0} - {1}: {2} - {3} {4}", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt"),
                        value.GetType().Name, eventType.ToString(), method, msg));
                    outputFile.Close();
                }
            }
            catch (Exception ex)
            {
                // Any open or write error is reported through Logger.Write, so logging never
                // throws into the caller.
                Logger.Write("NoCatched: " + ex.Message);
            }

        }

        private static string getTmpPath()
        {
            string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Path.Combine(assemblyPath, "ValidationDBLog.txt");
        }
    }
}
