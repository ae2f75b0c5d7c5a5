/*
 * End user's registration data for one computer, kept as string data members; GetDataFromEndUser
 * carries it as AllData when the page saves the user's edits.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Datos del usuario final registrados para un equipo.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GetUserData
    {
        /// <summary>
        /// ID and ComputerID are strings, not Guids, so they hold whatever text the caller sets.
        /// </summary>
        [DataMember]
        public string ID { get; set; }
        [DataMember]
        public string ComputerID { get; set; }
        [DataMember]
        public string Nombre { get; set; }
        [DataMember]
        public string RFC { get; set; }
        [DataMember]
        public string Correo { get; set; }
        [DataMember]
        public string Telefono { get; set; }
        [DataMember]
        public string CP { get; set; }
        [DataMember]
        public string Estado { get; set; }
        [DataMember]
        public string Municipio { get; set; }
    }
}
