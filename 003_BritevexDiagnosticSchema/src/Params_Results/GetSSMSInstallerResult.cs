/*
 * Reports whether an installer file exists and gives its file name.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetSSMSInstallerResult
  {
    [DataMember]
    public bool InstallerExists { get; set; }
    [DataMember]
    public string InstallerName { get; set; }
  }
}
