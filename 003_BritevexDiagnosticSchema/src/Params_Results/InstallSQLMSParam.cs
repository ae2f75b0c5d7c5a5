/*
 * Carries one value only: an installer file name.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class InstallSQLMSParam
  {
    [DataMember]
    public string InstallerName { get; set; }
  }
}
