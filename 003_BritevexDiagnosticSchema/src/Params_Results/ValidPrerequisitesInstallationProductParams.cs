/*
 * Names a system, a version and an installation type, all as plain strings.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class ValidPrerequisitesInstallationProductParams
  {
    public string System { get; set; }
    public string Version { get; set; }
    public string InstallationType { get; set; }
  }
}
