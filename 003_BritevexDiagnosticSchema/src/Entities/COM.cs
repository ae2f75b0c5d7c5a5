using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Componente COM que revisa una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class COM : BaseEntity
    {
        [DataMember]
        public Guid BaseLineId { get; set; }
        /// <summary>
        /// Biblioteca del componente y su carpeta, como las registra regsvr32.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Path { get; set; }
        /// <summary>
        /// ProgID con el que el componente queda registrado en HKLM\SOFTWARE\Classes.
        /// </summary>
        [DataMember]
        public string ProgId { get; set; }
    }
}
