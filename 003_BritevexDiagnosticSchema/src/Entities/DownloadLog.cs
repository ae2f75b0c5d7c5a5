/*
 * Records one download: the system version downloaded, the user id and the IP address it came
 * from.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [DataContract]
  public class DownloadLog : BaseEntity
  {
    [DataMember]
    public Guid SystemVersionId { get; set; }
    [DataMember]
    public string UserId { get; set; }
    [DataMember]
    public string Ip { get; set; }
  }
}
