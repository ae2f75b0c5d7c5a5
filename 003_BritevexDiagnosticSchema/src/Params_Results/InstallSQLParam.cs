/*
 * Gives the settings for an SQL install as strings: product name and version, install type,
 * instance, password, and the SQL language and version.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class InstallSQLParam
  {
    [DataMember]
    public string ProductName { get; set; }
    [DataMember]
    public string ProductVersion { get; set; }
    [DataMember]
    public string InstallType { get; set; }
    [DataMember]
    public string Instance { get; set; }
    [DataMember]
    public string Password { get; set; }
    [DataMember]
    public string SQLLanguage { get; set; }
    [DataMember]
    public string SQLVersion { get; set; }
  }
}
