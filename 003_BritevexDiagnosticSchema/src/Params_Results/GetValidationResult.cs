/*
 * Reports whether a check passed (Valid) and gives a message about the outcome.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetValidationResult
  {
    [DataMember]
    public bool Valid { get; set; }
    [DataMember]
    public string Message { get; set; }
  }
}
