/*
 * Gets the .NET Framework installer from blob storage and runs it in a user's interactive session
 * through PsExec. DownloadNetFwInstaller builds the download URL from the RemotePathNetFw setting
 * and the installer's file name, then saves the file at the given path. InstallNetFrameWork runs
 * the installer with /passive and turns the exit code into a GetInstallationResult. The two
 * methods share no state, so the file must be downloaded before it is installed.
 */
using System;
using System.IO;
using System.Reflection;
using Britevex.Diagnostic.Tracking;
using Britevex.Diagnostic.Schema.Params_Results;
using System.Diagnostics;
using Britevex.Diagnostic.Common.Utils;

namespace Britevex.Diagnostic.Common.Framework
{
    public class NetFrameworkUtil
    {
        /// <summary>
        /// Runs PsExec.exe from the PSTools folder under GetPelvefenBasePath, using the first
        /// session id from obtenerSesionesProcesos. Exit code 0 returns early with ErrorCode
        /// "Success", and no trace is logged. Any exception, including the one raised when no
        /// session exists, is tracked and rethrown.
        /// </summary>
        public GetInstallationResult InstallNetFrameWork(string EXEPath, string EXEname)
        {
            GetInstallationResult result = new GetInstallationResult();

            using (var p = new Process())
            {
                try
                {
                    var listaSesiones = BritevexUtil.obtenerSesionesProcesos();
                    // An empty session list throws a plain exception, which the catch below tracks
                    // and rethrows.
                    if (listaSesiones.Count == 0)
                    {
                        throw new Exception();
                    }

                    var idSesion = listaSesiones[0];
                    var pathPsExec = Path.Combine(BritevexUtil.GetPelvefenBasePath(), "PSTools", "PsExec.exe");
                    p.StartInfo.FileName = pathPsExec;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    // For session 1, folder C:\Inst and name ndp.exe, the arguments read: -i 1 -h
                    // -accepteula "C:\Inst\ndp.exe" /passive.
                    p.StartInfo.Arguments = String.Format($" -i {idSesion} -h -accepteula ") + "\"" + EXEPath + @"\" + EXEname + "\"" + " " + "/passive";
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.Verb = "runas";
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();

                    // Output is read to the end before WaitForExit, so a full output pipe cannot
                    // hold up the child process.
                    result.Message = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    result.ExitCode = p.ExitCode;
                    if (result.ExitCode == 0)
                    {
                        result.ErrorCode = "Success";
                        return result;
                    }
                    // The exit code is formatted as uppercase hex, and a negative int prints as
                    // its eight two's-complement digits, so an exit code of 0x800F0906 becomes
                    // "800F0906" and, with the 0x prefix, matches the first case. Codes outside
                    // the three cases leave ErrorCode unset.
                    var string_exitCode = p.ExitCode.ToString("X");
                    switch ("0x"+string_exitCode)
                    {
                        case "0x800F0906":
                            result.ErrorCode = "0x800F0906";
                            break;
                        case "0x800F081F":
                            result.ErrorCode = "0x800F081F";
                            break;
                        case "0x800F0907":
                            result.ErrorCode = "0x800F0907";
                            break;
                            
                    }
                    // This trace is reached only for a nonzero exit code; afterwards the result is
                    // returned with ExitCode and Message filled in.
                    TrackingUtil.TrackTrace(new Microsoft.ApplicationInsights.DataContracts.TraceTelemetry
                    {
                        Message = $"Se ejecutó correctamente el metodo {MethodBase.GetCurrentMethod().Name} de la clase {this.GetType().Name}",
                        Timestamp = DateTime.Now,
                        SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Information
                    });
                }
                catch (Exception e)
                {
                    TrackingUtil.TrackException(new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry
                    {
                        Message = $"Se generó la excepción {e.Message} en el método {MethodBase.GetCurrentMethod().Name} de la clase {this.GetType().Name}",
                        Timestamp = DateTime.Now,
                        SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Error
                    });
                    throw e;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the target folder first so the download has somewhere to write. Returns true
        /// after the download call and rethrows any failure unchanged.
        /// </summary>
        public static bool DownloadNetFwInstaller(string installerPathWithName)
        {
            try
            {
                string remotePath = ConfigUtil.Get("RemotePathNetFw");
                Directory.CreateDirectory(Path.GetDirectoryName(installerPathWithName));
                // The setting and the file name are joined with no separator added, so the setting
                // must end with '/': a base ending in "fw/" plus ndp.exe gives ".../fw/ndp.exe".
                var path = remotePath + Path.GetFileName(installerPathWithName);

                var azureBlock = new Common.BlobStorageUtil();
                azureBlock.DownloadUWithURL(path, installerPathWithName);
               
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }
    }
}
