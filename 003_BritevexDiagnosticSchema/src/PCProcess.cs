using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Proceso de Windows que espera una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PCProcess : BaseEntity
    {
        [DataMember]
        public System.Guid BaseLineId { get; set; }
        /// <summary>
        /// Nombre del proceso, sin extensión.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
