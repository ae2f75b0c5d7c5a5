using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// System that baseline entries belong to, identified by the inherited ID.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BaseSystem : BaseEntity
    {
        /// <summary>
        /// Descripción del sistema que corresponde al  ID especificado.
        /// </summary>
        [DataMember]
        public string Description { get; set; }
    }
}
