/*
 * Local record of one telemetry entry; each field declared here is a string data member, so it can
 * be stored and read back as text.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    /// <summary>
    /// Registro local de un evento, excepcion o traza enviados a telemetria.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TrackingLog : BaseEntity
    {
        [DataMember]
        public string ComputerID { get; set; }

        [DataMember]
        public string InstrumentationKey { get; set; }

        [DataMember]
        public string SessionId { get; set; }

        /// <summary>
        /// A string, not an enum, so any severity text is accepted.
        /// </summary>
        [DataMember]
        public string Severity { get; set; }

        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Detail { get; set; }
    }
}
