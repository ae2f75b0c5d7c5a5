/*
 * Carries the settings for installing a product: system, version and diagnostic type, the program
 * and Empresas paths, the main SQL instance with its user and password, a second set of SQL
 * settings suffixed Add, the database engine, and the user and organization names.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetInstallProductConfiguration
  {
    [DataMember]
    public string System { get; set; }
    [DataMember]
    public string Version { get; set; }
    /// <summary>
    /// DiagnosticType here is a string, not the DiagnosticType enum, so its value is never checked
    /// against that enum's members.
    /// </summary>
    [DataMember]
    public string DiagnosticType { get; set; }
    [DataMember]
    public string ProgramsPath { get; set; }
    [DataMember]
    public string EmpresasPath { get; set; }
    [DataMember]
    public string SqlUser { get; set; }
    [DataMember]
    public string SqlInstance { get; set; }
    [DataMember]
    public string SqlPassword { get; set; }
    [DataMember]
    public string IpServer { get; set; }
    [DataMember]
    public string TypeToInstall { get; set; }
    /// <summary>
    /// AsService is a short, while the other option flags, such as SynkWithWOpen, are strings.
    /// </summary>
    [DataMember]
    public short AsService { get; set; }
    [DataMember]
    public string IpSDK { get; set; }
    [DataMember]
    public string IPAdd { get; set; }
    [DataMember]
    public string InstanceAdd { get; set; }
    [DataMember]
    public string SqlUserAdd { get; set; }
    [DataMember]
    public string SqlPasswordAdd { get; set; }
    [DataMember]
    public string EngineDB { get; set; }
    [DataMember]
    public string InstallServiceSupportProcess { get; set; }
    [DataMember]
    public string SynkWithWOpen { get; set; }
    [DataMember]
    public string UserName { get; set; }
    [DataMember]
    public string OrganizationName { get; set; }
  }
}
