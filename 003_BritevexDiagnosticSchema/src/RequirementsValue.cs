using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Elemento de la lista NetFrameworks de Requirements.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RequirementsValue : BaseEntity
    {
    }
}
