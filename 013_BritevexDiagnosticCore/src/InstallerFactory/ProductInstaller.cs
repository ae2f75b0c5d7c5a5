/*
 * Installs a product or a service pack from its downloaded zip package. Both public methods hand
 * Install the version that locates the package and a function that, given the extraction folder,
 * yields each installer path with its arguments. Install empties a temporary folder named after
 * the system and version, extracts the package there, and runs the installers in the order
 * yielded, stopping at the first one that fails. Data turns true only when every installer
 * succeeds; any exception is tracked and switches Message to the error key.
 */
using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Common.Utils;
using Britevex.Diagnostic.Core.InstallerFactory.Interface;
using Britevex.Diagnostic.Schema.Params_Results;
using Britevex.Diagnostic.Tracking;
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Britevex.Diagnostic.Core.InstallerFactory
{
    /// <summary>
    /// Instala un producto desde el paquete descargado en la carpeta de actualizaciones
    /// (cti_{sistema}_{versión}.zip): lo descomprime y ejecuta cada instalador en su orden.
    /// </summary>
    public class ProductInstaller : IInstaller
    {
        /// <summary>
        /// Set once by the constructor; it picks both the package and the temporary folder name for
        /// every install.
        /// </summary>
        private readonly string system;

        public ProductInstaller(string system)
        {
            this.system = system;
        }

        public GetDataMessageResult InstallProduct(List<InstallProduct> installProducts, string system, string version, string sqlInstance, string sqlPassword)
        {
            // Sorted ascending by InstallationOrder, and ties keep list order because OrderBy is
            // stable; a null Params becomes empty in Install.
            return Install(version, tempPath => installProducts.OrderBy(x => x.InstallationOrder).Select(x => (Path.Combine(tempPath, x.InstallerName), x.Params)));
        }

        /// <summary>
        /// El paquete del service pack trae sus instaladores, que se ejecutan en orden de nombre.
        /// </summary>
        public GetDataMessageResult InstallServicePack(string version, string spVersion)
        {
            // Sorts by full path, so files in subfolders order by folder name first; each runs
            // with no arguments.
            return Install(spVersion, tempPath => Directory.GetFiles(tempPath, "*.exe", SearchOption.AllDirectories).OrderBy(x => x).Select(x => (x, string.Empty)));
        }

        private GetDataMessageResult Install(string version, Func<string, IEnumerable<(string installer, string arguments)>> installers)
        {
            // Starts as failure so any early exit leaves Data false.
            GetDataMessageResult result = new GetDataMessageResult { Data = false, Message = "strProductInstallFinal" };
            string package = UpdaterManager.InstallerPath(system, version);
            // System "Bancos" and version "2.1.0" give "Instalacion_Bancos_2-1-0" under the temp
            // folder.
            string tempPath = Path.Combine(Path.GetTempPath(), "Instalacion_" + system + "_" + version.Replace(".", "-"));

            try
            {
                // ExtractToDirectory throws on files that already exist, so leftovers from an
                // earlier run are removed first.
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }
                ZipFile.ExtractToDirectory(package, tempPath);

                // The function only runs here, after extraction, so GetFiles sees the extracted
                // installers.
                foreach (var (installer, arguments) in installers(tempPath))
                {
                    if (!BritevexUtil.InstallProduct(installer, arguments ?? string.Empty))
                    {
                        // Throwing sends a failed installer through the same catch, skipping the
                        // rest and tracking it.
                        throw new Exception($"No se pudo instalar {Path.GetFileName(installer)} de {system} {version}.");
                    }
                }
                result.Data = true;
            }
            catch (Exception ex)
            {
                result.ExceptionId = TrackingUtil.TrackException(new ExceptionTelemetry { Timestamp = DateTime.Now, ProblemId = ExceptionsCatalog.ERR_INSTALL_PRODUCT, Message = ex.Message, Exception = ex, SeverityLevel = SeverityLevel.Error });
                result.Message = "strProductInstallFinalError";
            }

            return result;
        }
    }
}
