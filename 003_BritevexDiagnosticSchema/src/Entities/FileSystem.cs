using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Archivo que revisa una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FileSystem : BaseEntity
    {
        [DataMember]
        public Guid BaseLineId { get; set; }
        /// <summary>
        /// Carpeta del archivo; admite variables de entorno (%ProgramFiles(x86)%).
        /// </summary>
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// MD5 del archivo en Base64; vacío cuando no se compara.
        /// </summary>
        [DataMember]
        public string Hash { get; set; }
    }
}
