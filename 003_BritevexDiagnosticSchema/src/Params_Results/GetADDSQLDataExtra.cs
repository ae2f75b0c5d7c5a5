using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Datos del ADD junto con el tipo de instalación del producto.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GetADDSQLDataExtra : GetADDSQLData
    {
        [DataMember]
        public string InstallationType { get; set; }
    }
}
