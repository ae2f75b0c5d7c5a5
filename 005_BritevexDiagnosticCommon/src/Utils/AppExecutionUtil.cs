/*
 * Launches a console application through PsExec.exe, located under the PSTools folder of the base
 * path from BritevexUtil.GetPelvefenBasePath. The cleaned, quoted application path is its only
 * argument. At least one entry from BritevexUtil.obtenerSesionesProcesos is required, or a bare
 * exception is thrown.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Britevex.Diagnostic.Common.Utils
{
    public class AppExecutionUtil
    {
        /// <summary>
        /// Returns true as soon as Start succeeds, without waiting for the application to exit.
        /// Every failure, including an empty session list, propagates to the caller.
        /// </summary>
        public static bool ExecuteConsoleApp(string appPath)
        {
            bool status = false;

            using (Process process = new Process())
            {
                try
                {
                    var SessionID = BritevexUtil.obtenerSesionesProcesos();
                    if (SessionID.Count == 0)
                    {
                        throw new System.Exception();
                    }

                    var sesionID = SessionID[0];

                    var PsToolExePath = Path.Combine(BritevexUtil.GetPelvefenBasePath(), "PSTools", "PsExec.exe");

                    process.StartInfo.FileName = PsToolExePath;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // Strips embedded quotes and trailing backslashes, as PortUtil.QuoteArgument
                    // does. A null appPath yields an empty quoted argument.
                    process.StartInfo.Arguments = "\""+ appPath?.Replace("\"", string.Empty).TrimEnd('\\') +"\"";
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    //Esta propiedad pide privilegios a nivel administrador, no aplica en esta situación
                    process.StartInfo.Verb = "runas";
                    process.Start();

                    status = true;

                    Britevex.Diagnostic.Tracking.TrackingUtil.TrackTrace(new Microsoft.ApplicationInsights.DataContracts.TraceTelemetry
                    {
                        Message = string.Format("Se inició la aplicacion " + appPath),
                    });
                }
                catch (Exception)
                {

                    throw;
                }
            }

            return status;
        }
    }
}
