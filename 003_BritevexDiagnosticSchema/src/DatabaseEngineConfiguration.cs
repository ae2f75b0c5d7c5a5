using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{ 
    /// <summary>
    /// SQL script tied to one database engine through DatabaseEngineId. It is stored as plain text
    /// and runs against that engine.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseEngineConfiguration : BaseEntity
    {
        /// <summary>
        /// Script en SQL.
        /// </summary>
        [DataMember]
        public string SPScript { get; set; }
        /// <summary>
        /// Id de DatabaseEngine.
        /// </summary>
        [DataMember]
        public System.Guid DatabaseEngineId { get; set; }


    }

}
