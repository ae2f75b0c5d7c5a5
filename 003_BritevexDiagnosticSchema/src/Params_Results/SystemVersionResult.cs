using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Version de un sistema tal como se muestra en la lista de GetSystemVersionResult.
  /// </summary>
  [DataContract]
  public class SystemVersionResult
  {
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Version { get; set; }
    [DataMember]
    public string Index { get; set; }
  }
}
