/*
 * Pairs a StatusType with a free-text message about a database's state.
 */
namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class GetStatusDataBaseResult
  {
    public StatusType StatusType { get; set; }
    public string message { get; set; }
  }
}
