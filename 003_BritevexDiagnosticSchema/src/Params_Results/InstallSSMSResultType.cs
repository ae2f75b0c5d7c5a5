namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Outcome of installing SQL Server Management Studio.
  /// </summary>
  public enum InstallSSMSResultType
  {
    InstallError,
    SSMS_Installed,
    SSMS_RequireRestart,
    SSMS_ThereWasAnError
  }
}
