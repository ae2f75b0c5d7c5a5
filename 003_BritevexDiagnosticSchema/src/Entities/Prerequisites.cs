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
    }
}
