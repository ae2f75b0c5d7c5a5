using Britevex.Diagnostic.Schema.EnumLists;
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// One connector call: the product, the action and the fields the action reads.
  /// </summary>
  [Serializable]
  [DataContract]
  public class ConectorParams
  {
    [DataMember]
    public string System { get; set; }
    [DataMember]
    public ConectorAction Action { get; set; }
    /// <summary>
    /// "Automatica" or "Controlada".
    /// </summary>
    [DataMember]
    public string DownloadMode { get; set; }
    [DataMember]
    public string EnabledConector { get; set; }
    /// <summary>
    /// Version of the product the action is for; empty for the latest one.
    /// </summary>
    [DataMember]
    public string Version { get; set; }
    [DataMember]
    public bool ConvertToRTF { get; set; }
    [DataMember]
    public string Message { get; set; }
    [DataMember]
    public string VersionServer { get; set; }
    [DataMember]
    public string VersionSPServer { get; set; }
  }
}
