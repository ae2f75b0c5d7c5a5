/*
 * Pairs a found value with a required value and a StatusType for the pair.
 */
namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class ValidPrerequisitesResult
  {
    public string Value { get; set; }
    public string Required { get; set; }
    public StatusType StatusType { get; set; }
  }
}
