/*
 * Names a host and a port number with a description, and groups them under one baseline through
 * BaseLineId.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class Port : BaseEntity
  {
    [DataMember]
    public string Host { get; set; }
    [DataMember]
    public int PortNumber { get; set; }
    [DataMember]
    public string Description { get; set; }
    [DataMember]
    public Guid BaseLineId { get; set; }
  }
}
