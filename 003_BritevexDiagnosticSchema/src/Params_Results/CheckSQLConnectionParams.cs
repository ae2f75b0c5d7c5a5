namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// SQL Server connection to check; Data is "true" for the ADD connection.
  /// </summary>
  public class CheckSQLConnectionParams
  {
    public string IpServer { get; set; }
    public string Instance { get; set; }
    public string User { get; set; }
    public string Password { get; set; }
    public string Product { get; set; }
    public string Data { get; set; }
    public string InstallationType { get; set; }
  }
}
