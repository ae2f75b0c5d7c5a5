/*
 * Links a baseline record, which takes ID, Active, Timestamp and Tags from BaseEntity, to one
 * system component by Guid.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class BaseLine : BaseEntity
    {
        /// <summary>
        /// SystemVersionComponentId
        /// </summary>
        [DataMember]
        public System.Guid SystemComponentId { get; set; }

    }
}
