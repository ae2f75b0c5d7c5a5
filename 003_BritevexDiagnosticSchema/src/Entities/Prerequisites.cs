using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Prerrequisito de una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Prerequisites : BaseEntity
    {
        [DataMember]
        public Guid BaseLineId { get; set; }
        /// <summary>
        /// Aplicación requerida (DisplayName en Programas instalados) y su instalador.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string InstallerName { get; set; }
        [DataMember]
        public int InstallationOrder { get; set; }
    }
}
