/*
 * Records a virus report for one hash: the report id, its VirusReportStatus, and whether a virus
 * was found.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class VirusReport : BaseEntity
  {
    [DataMember]
    public string ReportId { get; set; }
    [DataMember]
    public VirusReportStatus Status { get; set; }
    [DataMember]
    public bool HasVirus { get; set; }
    [DataMember]
    public string Hash { get; set; }
  }
}
