using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Renglones de un diagnóstico, en orden de instalación, y si los archivos que requiere la
    /// reparación o la actualización ya están descargados en el equipo.
    /// </summary>
    [DataContract]
    public class BaseLineJsonResult
    {
        public BaseLineJsonResult(List<BaseLineJson> baseLineAdapter, bool isDownloaded)
        {
            BaseLineAdapter = baseLineAdapter;
            IsDownloaded = isDownloaded;
        }

        [DataMember]
        public List<BaseLineJson> BaseLineAdapter { get; set; }

        [DataMember]
        public bool IsDownloaded { get; set; }
    }
}
