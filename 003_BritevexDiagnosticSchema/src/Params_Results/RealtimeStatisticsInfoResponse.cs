/*
 * Returns named numeric metrics and named text properties in two dictionaries.
 */
using System.Collections.Generic;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class RealtimeStatisticsInfoResponse
  {
    public RealtimeStatisticsInfoResponse()
    {
      // Both dictionaries start empty. Keys are unique, so calling Add twice with the same name
      // throws, while setting it through the indexer overwrites the old value.
      this._metrics = new Dictionary<string, float>();
      this._properties = new Dictionary<string, string>();
    }

    private Dictionary<string, float> _metrics;
    public Dictionary<string, float> metrics
    {
      get { return this._metrics; }
      set { this._metrics = value; }
    }

    private Dictionary<string, string> _properties;
    public Dictionary<string, string> properties
    {
      get { return this._properties; }
      set { this._properties = value; }
    }
  }
}
