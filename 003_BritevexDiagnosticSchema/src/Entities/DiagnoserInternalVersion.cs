/*
 * Pairs a diagnoser version string with IsUpdated, a flag kept as text rather than a bool.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class DiagnoserInternalVersion : BaseEntity
  {
    [DataMember]
    public string Version { get; set; }
    [DataMember]
    public string IsUpdated { get; set; }
  }
}
