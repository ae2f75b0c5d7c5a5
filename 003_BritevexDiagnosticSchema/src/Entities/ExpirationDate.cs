/*
 * Holds a start instant and an end instant, both with UTC offsets, for the record that ParentId
 * points to.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [DataContract]
  public class ExpirationDate : BaseEntity
  {
    [DataMember]
    public Guid ParentId { get; set; }
    [DataMember]
    public DateTimeOffset StartDate { get; set; }
    [DataMember]
    public DateTimeOffset EndDate { get; set; }
  }
}
