using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Productos instalados en el equipo con su versión y su service pack.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GetFullDataSystemResult
    {
        [DataMember]
        public List<FullDataSystemResult> SystemListResult { get; set; } = new List<FullDataSystemResult>();

        /// <summary>
        /// Version es la versión de tres partes; SpVersion la versión completa cuando trae service
        /// pack y SpString su texto, por ejemplo "SP2".
        /// </summary>
        [Serializable]
        [DataContract]
        public class FullDataSystemResult
        {
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public string Version { get; set; }
            [DataMember]
            public string SpString { get; set; }
            [DataMember]
            public string SpVersion { get; set; }
        }
    }
}
