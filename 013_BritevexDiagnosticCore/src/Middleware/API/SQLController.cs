using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Schema.Params_Results;
using System;
using System.Diagnostics;
using System.IO;

namespace Britevex.Diagnostic.Core.Middleware.API
{
    /// <summary>
    /// Descarga e instalación de SQL Server y de SQL Server Management Studio. Los instaladores
    /// están en las carpetas "sql" y "sqlms" del servicio y se guardan en la carpeta de
    /// actualizaciones.
    /// </summary>
    public class SQLController
    {
        private static string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        private static string UpdatesPath = Path.Combine(prog, @"DescargasPelvefen\Actualizaciones");

        /// <summary>
        /// Instalación desatendida de una instancia con autenticación mixta y la contraseña dada
        /// para sa. ErrorCode es el código de salida del instalador en hexadecimal ("0x84BC0666").
        /// </summary>
        public GetInstallationResult InstallSQL(string instance, string password, string systemVersionId, string installerPath)
        {
            GetInstallationResult result = new GetInstallationResult();
            string arguments = "/Q /ACTION=Install /FEATURES=SQLEngine /IACCEPTSQLSERVERLICENSETERMS /SECURITYMODE=SQL /TCPENABLED=1"
                + " /INSTANCENAME=\"" + instance + "\" /SAPWD=\"" + password + "\" /SQLSYSADMINACCOUNTS=\"BUILTIN\\Administrators\"";

            using (Process process = Process.Start(new ProcessStartInfo(installerPath, arguments) { UseShellExecute = false, Verb = "runas" }))
            {
                process.WaitForExit();
                result.ExitCode = process.ExitCode;
            }
            result.ErrorCode = "0x" + result.ExitCode.ToString("X");
            result.Message = result.ErrorCode;

            return result;
        }

        public void DownloadSQL(string installerName)
        {
            Download(installerName, "sql");
        }

        public void DownloadSSMS(string installerName)
        {
            Download(installerName, "sqlms");
        }

        private static void Download(string installerName, string blobStorage)
        {
            Directory.CreateDirectory(UpdatesPath);
            new BlobStorageUtil().DownloadUWithURLByFileName(installerName, blobStorage, UpdatesPath);
        }
    }
}
