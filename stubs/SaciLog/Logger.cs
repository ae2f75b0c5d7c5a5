// Stands in for the maker's SaciLog library (not published): Logger.Write appends one
// timestamped line to SaciLog.txt in the temporary folder, where ScriptApplier's loggers
// send what they could not write to their own log files.
using System;
using System.IO;

namespace SaciLog
{
    public static class Logger
    {
        private static readonly object syncRoot = new object();

        public static void Write(string message)
        {
            lock (syncRoot)
            {
                try
                {
                    File.AppendAllText(Path.Combine(Path.GetTempPath(), "SaciLog.txt"),
                        DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ": " + message + Environment.NewLine);
                }
                catch (Exception)
                {
                    // The last resort of the callers' own failed writes: nothing is left to report to.
                }
            }
        }
    }
}
