using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Protocolo que revisa una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Protocol : BaseEntity
    {
        [DataMember]
        public Guid BaseLineId { get; set; }
        /// <summary>
        /// Protocolo (TCP, UDP) del puerto que debe estar escuchando en el equipo.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Host { get; set; }
        [DataMember]
        public string Port { get; set; }
    }
}
