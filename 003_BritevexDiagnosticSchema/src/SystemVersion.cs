using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Version de un sistema; SystemId apunta al BaseSystem al que pertenece.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemVersion : BaseEntity
    {
        [DataMember]
        public System.Guid SystemId { get; set; }
    }
}
