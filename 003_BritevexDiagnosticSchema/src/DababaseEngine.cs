/*
 * Describes a database engine by a type string and ties it to a baseline through BaseLineId.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class DababaseEngine : BaseEntity
    {
        [DataMember]
        public string Type { get; set; }
        /// <summary>
        /// BaselineId
        /// </summary>
        [DataMember]
        public System.Guid BaseLineId { get; set; }

    }
}
