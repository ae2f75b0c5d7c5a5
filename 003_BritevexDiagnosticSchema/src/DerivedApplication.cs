using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Aplicacion derivada que revisa una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DerivedApplication : BaseEntity
    {
        [DataMember]
        public System.Guid BaseLineId { get; set; }
        /// <summary>
        /// Aplicación de terceros (DisplayName en Programas instalados) que usa el producto.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
