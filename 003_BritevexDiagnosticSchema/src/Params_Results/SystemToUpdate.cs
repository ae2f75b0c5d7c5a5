namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Whether a product has a newer version, and which.
  /// </summary>
  public class SystemToUpdate
  {
    public string Product { get; set; }
    public bool ExistsNewVersion { get; set; }
    public string NewVersion { get; set; }
  }
}
