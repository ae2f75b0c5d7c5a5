/*
 * Names a system, a version, an installation type and an extra text value (Other), plus an
 * IsSQLOnly flag.
 */
using System;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class ValidatePrerequisitesInstallationProductParams
  {
    public string System { get; set; }
    public string Version { get; set; }
    public string InstallationType { get; set; }
    public string Other { get; set; }
    public bool IsSQLOnly { get; set; }
  }
}
