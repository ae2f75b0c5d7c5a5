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
        /// <summary>
        /// Dato que el diagnóstico solo muestra.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
}
