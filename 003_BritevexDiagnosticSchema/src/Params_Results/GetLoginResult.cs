/*
 * Returns a login outcome as Result. The Login object is created up front, so it is not null
 * unless it is replaced.
 */
using Britevex.Diagnostic.Schema.Entities;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class GetLoginResult
  {
    public GetLoginResult()
    {
      this.Login = new Login();
    }

    public Login Login { get; set; }
    public bool Result { get; set; }
  }
}
