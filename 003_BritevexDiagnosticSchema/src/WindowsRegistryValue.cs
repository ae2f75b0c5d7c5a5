using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Valor de una llave del Registro de Windows, ligado a su llave por WindowsRegistryId.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WindowsRegistryValue : BaseEntity
    {
        [DataMember]
        public System.Guid WindowsRegistryId { get; set; }
        /// <summary>
        /// Nombre del valor y el dato esperado.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
}
