/*
 * Returns a list of OperatingSystem entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [DataContract]
  public class GetSQLCompatibilityResult
  {
    public GetSQLCompatibilityResult()
    {
      // The list starts empty, so callers can add to it or loop over it without checking for null.
      this.OperatingSystemList = new List<OperatingSystem>();
    }

    [DataMember]
    public List<OperatingSystem> OperatingSystemList { get; set; }
  }
}
