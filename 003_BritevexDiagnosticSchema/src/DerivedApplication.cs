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
    }
}
