using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Datos de conexión SQL del Administrador de Documentos Digitales (ADD).
    /// </summary>
    [Serializable]
    [DataContract]
    public class GetADDSQLData
    {
        [DataMember]
        public string Ip { get; set; }
        [DataMember]
        public string Instance { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// True cuando el ADD usa una instancia distinta a la del producto.
        /// </summary>
        [DataMember]
        public bool IsOtherInstance { get; set; }
    }
}
