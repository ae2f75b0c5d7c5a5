using System;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Enum para el tipo de resultado en la salida de la consulta de los WebServices
    /// </summary>
    public enum TypeRequestOutput
    {
        /// <summary>
        /// Regresa el resultado en un string
        /// </summary>
        TXT,
        /// <summary>
        /// Regresa el resultado en un MemoryStream
        /// </summary>
        FILE
    }
}
