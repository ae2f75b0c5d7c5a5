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
    }
}
