namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// SQL Server login a product's configuration holds.
  /// </summary>
  public class GetSqlInstanceInfo
  {
    public string User { get; set; }
  }
}
