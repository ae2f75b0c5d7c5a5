/*
 * Links a product name and its installer file name to one system version through SystemVersionId,
 * and keeps the version as a string.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class InstallerProduct : BaseEntity
  {
    [DataMember]
    public string ProductName { get; set; }
    [DataMember]
    public string InstallerName { get; set; }
    [DataMember]
    public Guid SystemVersionId { get; set; }
    [DataMember]
    public string Version { get; set; }
  }
}
