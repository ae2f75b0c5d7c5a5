/*
 * Reports how an installation ended: an int exit code, an error code as text, and a message.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetInstallationResult
  {
    [DataMember]
    public int ExitCode { get; set; }
    [DataMember]
    public string ErrorCode { get; set; }
    [DataMember]
    public string Message { get; set; }
  }
}
