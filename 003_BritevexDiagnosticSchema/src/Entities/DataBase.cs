/*
 * Describes one database table by name and ties it to a baseline through BaseLineId. Its columns
 * are listed as DatabaseSchema entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class DataBase : BaseEntity
  {
    [DataMember]
    public string TableName { get; set; }
    [DataMember]
    public Guid BaseLineId { get; set; }
    [DataMember]
    public List<DatabaseSchema> DatabaseSchema { get; set; }
  }
}
