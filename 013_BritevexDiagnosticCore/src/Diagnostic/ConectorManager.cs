using Britevex.Diagnostic.Common;
using Britevex.Diagnostic.Core.Diagnostic.Interface;
using Britevex.Diagnostic.Schema;
using Britevex.Diagnostic.Schema.EnumLists;
using Britevex.Diagnostic.Schema.Params_Results;
using Newtonsoft.Json;
using System;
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

        public event Action<string, DiagnoserImageTypeEnum, int> OnDiagnoserSetMessage;
        public event Action<int> OnDiagnoserUpdateMessage;

        public ConectorManager(UpdaterManager updaterManager)
        {
            this.updaterManager = updaterManager;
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
