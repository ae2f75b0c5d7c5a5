using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Servicio de Windows que espera una linea base.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WindowsService : BaseEntity
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public System.Guid BaseLineId { get; set; }
    }
}
