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
        Ok,
        /// <summary>
        /// Elemento con error
        /// </summary>
        Error,
        /// <summary>
        /// Elemento con hash inválido
        /// </summary>
        InvalidHash,
        /// <summary>
        /// Elemento es informativo
        /// </summary>
        Info,
        /// <summary>
        /// Elemento está faltando
        /// </summary>
        Missing,
        /// <summary>
        /// Elemento no está activado
        /// </summary>
        NotActivated,
        /// <summary>
        /// Elemento que no se pudo revisar o que conviene atender
        /// </summary>
        Warning,
    }
}
