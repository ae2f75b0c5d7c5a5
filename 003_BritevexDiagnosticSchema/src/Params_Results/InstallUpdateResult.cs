using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Outcome of a connector action that failed or did not run: a message and false.
  /// </summary>
  [Serializable]
  [DataContract]
  public class InstallUpdateResult
  {
    [DataMember]
    public string Mensaje { get; set; }
    [DataMember]
    public bool Result { get; set; }
  }
}
