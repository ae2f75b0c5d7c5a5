using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Base de datos de Comercial Start / Pro. BDEngine "1" es Access; cualquier otro valor, SQL.
    /// Instance trae el servidor y la instancia ("EQUIPO\INSTANCIA").
    /// </summary>
    [Serializable]
    [DataContract]
    public class GetBDDataParam
    {
        [DataMember]
        public string BDEngine { get; set; }
        [DataMember]
        public string Instance { get; set; }
        [DataMember]
        public string InstanceName { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
