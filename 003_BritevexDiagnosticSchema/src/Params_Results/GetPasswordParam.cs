/*
 * Carries a password and a key as two plain strings.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetPasswordParam
  {
    [DataMember]
    public string Password { get; set; }
    [DataMember]
    public string Key { get; set; }
  }
}
