/*
 * Holds one installer's description, registry name, version, paths and formats as text.
 * InstallationOrder is an int used to order the steps.
 */
using System;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class FileSystemRegister

  {

    public string InstallerName { get; set; }
    public string Description { get; set; }
    public string RegistryName { get; set; }
    public int InstallationOrder { get; set; }
    public string Version { get; set; }
    public string Paths { get; set; }
    public string formats { get; set; }
  }
}
