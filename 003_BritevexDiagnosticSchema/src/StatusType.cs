using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so Ok is the default. Add new
    /// statuses only at the end to keep stored numbers stable.
    /// </summary>
    [Serializable()]
    [DataContract()]
    /// <summary>
    /// Enum del estado del elemento
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// Elemento está OK
        /// </summary>
        [EnumMember]
        Ok,
        /// <summary>
        /// Elemento con error
        /// </summary>
        [EnumMember]
        Error,
        /// <summary>
        /// Elemento con hash inválido
        /// </summary>
        [EnumMember]
        InvalidHash,
        /// <summary>
        /// Elemento es informativo
        /// </summary>
        [EnumMember]
        Info,
        /// <summary>
        /// Elemento está faltando
        /// </summary>
        [EnumMember]
        Missing,
        /// <summary>
        /// Elemento no está activado
        /// </summary>
        [EnumMember]
        NotActivated,
        /// <summary>
        /// Elemento que no se pudo revisar o que conviene atender
        /// </summary>
        [EnumMember]
        Warning,
    }
}
