using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Instancia SQL de un producto instalado.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductInstance
    {
        [DataMember]
        public string Product { get; set; }
        [DataMember]
        public string SQLInstance { get; set; }
    }
}
