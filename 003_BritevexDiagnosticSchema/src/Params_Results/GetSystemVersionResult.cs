/*
 * Returns a list of SystemVersionResult entries. The list starts empty, so callers can add to it
 * or loop over it at once.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class GetSystemVersionResult
  {
    public GetSystemVersionResult()
    {
      this.SystemVersionResult = new List<SystemVersionResult>();
    }

    [DataMember]
    public List<SystemVersionResult> SystemVersionResult { get; set; }
  }
}
