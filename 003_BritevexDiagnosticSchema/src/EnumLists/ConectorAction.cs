using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.EnumLists
{
    [Serializable()]
    [DataContract()]
    /// <summary>
    /// Acciones que ejecuta el conector.
    /// </summary>
    public enum ConectorAction
    {
        /// <summary>
        /// Busca una versión más nueva del producto.
        /// </summary>
        CheckUpdate,
        /// <summary>
        /// Descarga el instalador de una versión.
        /// </summary>
        Download,
        /// <summary>
        /// Obtiene la carta técnica de una versión.
        /// </summary>
        DataHelp
    }
}
