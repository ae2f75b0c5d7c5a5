using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Versión de sistema cuya línea base quedó guardada en el almacén local.
    /// </summary>
    [DataContract]
    public class DownloadBaselineResult
    {
        [DataMember]
        public string System { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public Guid SystemVersionId { get; set; }
    }
}
