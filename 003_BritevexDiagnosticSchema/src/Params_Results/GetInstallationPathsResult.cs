/*
 * Reports whether a product is installed, together with its Program Files path and its Empresas
 * path.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetInstallationPathsResult
  {
    [DataMember]
    public bool IsInstalled{ get; set; }
    [DataMember]
    public string ProgramFilesPath { get; set; }
    [DataMember]
    public string EmpresasPath { get; set; }
  }
}
