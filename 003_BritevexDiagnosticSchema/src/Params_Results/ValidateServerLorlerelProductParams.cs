namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Product and version a terminal expects on its server, with the credentials of the server's
  /// shared folder.
  /// </summary>
  public class ValidateServerLorlerelProductParams
  {
    public string version { get; set; }
    public string ip { get; set; }
    public string product { get; set; }
    public string product_title { get; set; }
    public string action { get; set; }
    public string username { get; set; }
    public string password { get; set; }
  }
}
