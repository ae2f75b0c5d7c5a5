/*
 * Pairs a diagnoser version string with IsNecesaryToUpdate, a flag kept as text rather than a
 * bool.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class DiagnoserVersion : BaseEntity
  {
    [DataMember]
    public string Version { get; set; }
    [DataMember]
    public string IsNecesaryToUpdate { get; set; }
  }
}
