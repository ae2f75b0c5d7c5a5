using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Informacion de una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Information : BaseEntity
    {
        [DataMember]
        public Guid BaseLineId { get; set; }
    }
}
