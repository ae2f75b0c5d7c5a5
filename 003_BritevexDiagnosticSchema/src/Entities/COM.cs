using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Componente COM que revisa una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class COM : BaseEntity
    {
        [DataMember]
        public Guid BaseLineId { get; set; }
    }
}
