/*
 * Records one version string of a component and ties it to its Component record through
 * ComponentId.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class ComponentVersion : BaseEntity
    {
        [DataMember]
        public System.Guid ComponentId { get; set; }
        [DataMember]
        public string Version { get; set; }
    }
}
