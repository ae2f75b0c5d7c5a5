using Britevex.Diagnostic.Schema.Entities;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Datos del equipo con su identificador y el tamaño de las bases de datos de los productos.
    /// </summary>
    public class ComputerDataComplete : ComputerData
    {
        [DataMember]
        public string dataUUID { get; set; }
        [DataMember]
        public string SQLServerSize { get; set; }
    }
}
