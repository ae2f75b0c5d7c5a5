/*
 * Carries a single password string.
 */
namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class ValidateSQLPasswordParams
  {
    public string Password { get; set; }
  }
}
