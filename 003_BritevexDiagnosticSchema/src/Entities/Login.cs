using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
    /// <summary>
    /// Usuario que se da de alta en el servicio.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Login : BaseEntity
    {
    }
}
