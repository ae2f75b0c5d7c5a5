using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.EnumLists
{
    [Serializable()]
    [DataContract()]
    /// <summary>
    /// Enum con nombres muy comunes donde se tenga que ocupar
    /// </summary>
    public enum CommonList
    {
        /// <summary>
        /// Values follow declaration order from 0. Server and Servidor are separate members with
        /// different numbers.
        /// </summary>
        Instalado, Windows, Recomendado, Detectado, Server, Servidor, Terminal
    }
}
