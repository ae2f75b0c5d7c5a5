/*
 * Ties one web service URL to a baseline through BaseLineId, on top of BaseEntity's identity
 * fields.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
    [Serializable]
    [DataContract]
    public class WebService : BaseEntity
    {
        /// <summary>
        /// Direccion del web service.
        /// </summary>
        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public System.Guid BaseLineId { get; set; }
        
    }
}
