using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Instalador de una actualización con los argumentos de su ejecución.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InstallerProductExtend : InstallerProduct
    {
        [DataMember]
        public string Params { get; set; }
    }
}
