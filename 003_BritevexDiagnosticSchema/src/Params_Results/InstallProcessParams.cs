/*
 * Collects, all as strings, what an install run needs: product, version and installation type, the
 * main SQL server, instance and login, the Empresas and program paths, the SQL version and
 * language, option flags, the database engine, and the user and organization names.
 */
using System;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class InstallProcessParams
  {
    public string Product { get; set; }
    public string Version { get; set; }
    public string InstallationType { get; set; }
    public string IpServer { get; set; }
    public string Instance { get; set; }
    public string User { get; set; }
    public string Password { get; set; }
    public string Data { get; set; }
    public string ProductType { get; set; }
    public string EmpresasPath { get; set; }
    public string ProgramsPath { get; set; }
    public string SQLVersion { get; set; }
    public string SQLLanguage { get; set; }
    public string InstallServiceSupportProcess { get; set; }
    public string SynkWithWOpen { get; set; }
    public string IpServerSDK { get; set; }
    /// <summary>
    /// The ADD fields form a second set of server, instance, user, password and product values,
    /// kept apart from the main ones above.
    /// </summary>
    public string IpServerADD { get; set; }
    public string InstanceADD { get; set; }
    public string UserADD { get; set; }
    public string PasswordADD { get; set; }
    public string ProductADD { get; set; }
    public string EngineDB { get; set; }
    public string UserName { get; set; }
    public string OrganizationName { get; set; }
    
  }
}
