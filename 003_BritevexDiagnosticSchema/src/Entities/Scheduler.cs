/*
 * Sets an action, stored as a plain int code, for a day number at an hour given as text, for the
 * system named by SystemId.
 */
using Britevex.Diagnostic.Schema.Params_Results;
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class Scheduler : BaseEntity
  {
    [DataMember]
    public int Action { get; set; }
    [DataMember]
    public int Day { get; set; }
    [DataMember]
    public string Hour { get; set; }

    [DataMember]
    public Guid SystemId { get; set; }
  }
}
