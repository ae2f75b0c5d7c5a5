/*
 * Returns a list of Scheduler entries. The list starts empty, so when there are no schedules
 * callers still get a list.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetSchedulerResult
  {
    public GetSchedulerResult()
    {
      this.Scheduler = new List<Scheduler>();
    }

    [DataMember]
    public List<Scheduler> Scheduler { get; set; }
  }
}
