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
    }
}
