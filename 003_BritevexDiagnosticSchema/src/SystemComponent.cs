using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Link row that joins a system version to a component version. Baselines reference it through
    /// SystemComponentId.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemComponent : BaseEntity
    {
        /// <summary>
        /// Identificador único del SystemVersion.
        /// </summary>
        [DataMember]
        public System.Guid SystemVersionId { get; set; }
        /// <summary>
        /// Identificador único del ComponentVersion.
        /// </summary>
        [DataMember]
        public System.Guid ComponentVersionId { get; set; }
    }
    
}
