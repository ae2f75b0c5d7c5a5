/*
 * Returns baseline entries and installation steps together, in two lists that both start empty.
 */
using Britevex.Diagnostic.Schema.Entities;
using System.Collections.Generic;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class ValidPrerequisitesInstallationProductResult
  {
    public ValidPrerequisitesInstallationProductResult()
    {
      _baseLine = new List<BaseLineJson>();
      // Items in this list are GetInstallationParams, which can Clone themselves, so an entry can
      // be copied before it is changed.
      _instalationParams = new List<GetInstallationParams>();
    }

    private List<BaseLineJson> _baseLine;
    public List<BaseLineJson> baseLine
    {
      get { return _baseLine; }
      set { this._baseLine = value; }
    }

    /// <summary>
    /// The public name instalationParams is spelled with one l; any code that reads this property
    /// by name relies on that exact spelling.
    /// </summary>
    private List<GetInstallationParams> _instalationParams;
    public List<GetInstallationParams> instalationParams
    {
      get { return _instalationParams; }
      set { this._instalationParams = value; }
    }
  }
}
