/*
 * Stores one key and one value, both text, as a tag entity.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class Tag : BaseEntity
  {
    [DataMember]
    public string TagKey { get; set; }
    [DataMember]
    public string TagValue { get; set; }
  }
}
