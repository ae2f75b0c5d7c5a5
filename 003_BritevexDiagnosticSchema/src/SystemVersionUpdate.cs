using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Update path edge: installing SystemVersionId is allowed from PreviousSystemVersionId. Chains
    /// of these rows describe multi-step upgrades.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemVersionUpdate : BaseEntity
    {
        /// <summary>
        /// Identificador único de SystemVersion.
        /// </summary>
        [DataMember]
        public System.Guid SystemVersionId { get; set; }

        /// <summary>
        /// Identificador único del SystemVersion anterior.
        /// </summary>
        [DataMember]
        public System.Guid PreviousSystemVersionId { get; set; }
    }
}
