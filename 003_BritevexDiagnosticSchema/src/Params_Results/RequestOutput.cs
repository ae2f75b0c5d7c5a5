/*
 * Names an output file path and the output format.
 */
using System;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class RequestOutput
  {

    /// <summary>
    /// This private auto-property only stores the value behind Type.
    /// </summary>
    private TypeRequestOutput _type { get; set; }
    public RequestOutput()
    {
      // The format is TXT until it is set to something else.
      this._type = TypeRequestOutput.TXT;
    }
    public string filePath { get; set; }
    public TypeRequestOutput Type
    {
      get { return this._type; }
      set { this._type = value; }
    }
  }
}
