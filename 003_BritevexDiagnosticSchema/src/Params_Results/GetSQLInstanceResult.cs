/*
 * Reports whether an SQL instance is installed and gives the instance name.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetSQLInstanceResult
  {
    [DataMember]
    public bool IsInstalled { get; set; }
    [DataMember]
    public string SQLInstance { get; set; }
  }
}
