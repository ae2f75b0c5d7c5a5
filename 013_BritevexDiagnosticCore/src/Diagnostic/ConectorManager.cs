using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Core.Diagnostic.Interface;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Schema.Params_Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Britevex.Diagnostic.Core.Diagnostic
{
    /// <summary>
    /// Ejecuta las acciones que recibe el conector (PelvefenLite) sobre un producto.
    /// </summary>
    public class ConectorManager : IConectorManager
    {
        private const string CartaTecnica = "carta_tecnica.html";
        private readonly UpdaterManager updaterManager;
        private static readonly string ConectorPath = Path.Combine(Environment.GetFolderPath(Environment.Is64BitOperatingSystem
                    ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles), "ConectorPelvefen");

        public event Action<string, DiagnoserImageTypeEnum, int> OnDiagnoserSetMessage;
        public event Action<int> OnDiagnoserUpdateMessage;

        public ConectorManager(UpdaterManager updaterManager)
        {
            this.updaterManager = updaterManager;
        }

        public ConectorManager() : this(new UpdaterManager())
        {
        }

        /// <summary>
        /// La versión del package.json en RemotePathConector es mayor que la del conector instalado
        /// (sin package.json cuenta como versión 0).
        /// </summary>
        public bool ExistsNewVersion()
        {
            string remote = new WebClient().DownloadString(ConfigUtil.Get("RemotePathConector") + "/package.json");
            string local = File.Exists(Path.Combine(ConectorPath, "package.json")) ? File.ReadAllText(Path.Combine(ConectorPath, "package.json")) : "{\"version\":\"0\"}";

            Version.TryParse(JObject.Parse(remote)["version"].ToString(), out Version versionNew);
            Version.TryParse(JObject.Parse(local)["version"].ToString(), out Version versionCurrent);
            return versionNew != null && versionNew > (versionCurrent ?? new Version());
        }

        /// <summary>
        /// Copia la carpeta del conector a ConectorPelvefen_Respaldo, reemplazando el respaldo
        /// anterior.
        /// </summary>
        public void BackUpFolder()
        {
            string backUp = ConectorPath + "_Respaldo";
            if (Directory.Exists(backUp))
            {
                Directory.Delete(backUp, true);
            }
            foreach (string file in Directory.GetFiles(ConectorPath, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(backUp, Path.GetRelativePath(ConectorPath, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>
        /// CheckUpdate: UpdateResult de la búsqueda de una versión más nueva. Download: descarga el
        /// instalador de Version (la última si viene vacía) y regresa un InstallUpdateResult.
        /// DataHelp: HTML de la carta técnica de Version (la última si viene vacía).
        /// </summary>
        public string ExecuteAction(ConectorParams conectorParams)
        {
            switch (conectorParams.Action)
            {
                case ConectorAction.CheckUpdate:
                    return JsonConvert.SerializeObject(updaterManager.SearchUpdates(conectorParams.System));

                case ConectorAction.Download:
                    var updateResult = new UpdateResult
                    {
                        Producto = conectorParams.System,
                        VersionActualizable = GetVersion(conectorParams),
                        DownloadMode = conectorParams.DownloadMode
                    };
                    updaterManager.DownloadUpdates(updateResult);
                    return JsonConvert.SerializeObject(new InstallUpdateResult
                    {
                        Mensaje = $"La actualización {updateResult.VersionActualizable} de {updateResult.Producto} se descargó correctamente",
                        Result = true
                    });

                case ConectorAction.DataHelp:
                    var systemVersionId = updaterManager.GetSystemVersionId(conectorParams.System, GetVersion(conectorParams), DiagnosticType.Update);
                    var html = new BlobStorageUtil().DownloadUWithURLByFileName(CartaTecnica, systemVersionId.ToString().ToLower());
                    return Encoding.UTF8.GetString(html);

                default:
                    throw new NotSupportedException($"La acción {conectorParams.Action} no es válida para el conector.");
            }
        }

        private string GetVersion(ConectorParams conectorParams)
        {
            return string.IsNullOrEmpty(conectorParams.Version) ? updaterManager.GetLastVersion(conectorParams.System) : conectorParams.Version;
        }
    }
}
