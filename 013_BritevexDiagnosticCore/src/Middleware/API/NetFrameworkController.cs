/*
 * Downloads .NET Framework installers from the service and runs them. InstallFramework downloads
 * an installer into the given folder only when it is missing, then passes that folder and the file
 * name to NetFrameworkUtil to run it. DownloadNetFw only saves an installer into the updates
 * folder.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Framework;
using Britevex.Diagnostic.Schema.Params_Results;
using System;
using System.IO;

namespace Britevex.Diagnostic.Core.Middleware.API
{
    /// <summary>
    /// Descarga e instalación de .NET Framework desde la carpeta RemotePathNetFw del servicio.
    /// </summary>
    public class NetFrameworkController
    {
        /// <summary>
        /// On 64-bit Windows this resolves to the 32-bit Program Files folder, the same updates
        /// location SQLController uses.
        /// </summary>
        private static string prog = Environment.GetFolderPath(Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles);
        private static string UpdatesPath = Path.Combine(prog, @"DescargasPelvefen\Actualizaciones");

        /// <summary>
        /// Descarga el instalador si aún no está en localPath y lo ejecuta.
        /// </summary>
        public GetInstallationResult InstallFramework(string remotePath, string localPath, string installerName)
        {
            string installer = Path.Combine(localPath, installerName);
            // An existing file with that name is reused as is; nothing checks its size or version.
            if (!File.Exists(installer))
            {
                Directory.CreateDirectory(localPath);
                // The URL is plain concatenation, so remotePath must already end with a slash.
                new BlobStorageUtil().DownloadUWithURL(remotePath + installerName, installer);
            }

            return new NetFrameworkUtil().InstallNetFrameWork(localPath, installerName);
        }

        public void DownloadNetFw(string installerName)
        {
            Directory.CreateDirectory(UpdatesPath);
            // The RemotePathNetFw setting must likewise end with a slash.
            new BlobStorageUtil().DownloadUWithURL(ConfigUtil.Get("RemotePathNetFw") + installerName, Path.Combine(UpdatesPath, installerName));
        }
    }
}
