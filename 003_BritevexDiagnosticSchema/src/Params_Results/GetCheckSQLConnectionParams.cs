using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Body of api/BaseLineLocal/CheckSQLConnection. Password comes URL-encoded unless omitUrlDecode
  /// is set; Data marks the connection as the one of the ADD database.
  /// </summary>
  [Serializable]
  [DataContract]
  public class GetCheckSQLConnectionParams
  {
    [DataMember]
    public bool omitUrlDecode { get; set; }
    [DataMember]
    public string IpServer { get; set; }
    [DataMember]
    public string Instance { get; set; }
    [DataMember]
    public string User { get; set; }
    [DataMember]
    public string Password { get; set; }
    [DataMember]
    public string System { get; set; }
    [DataMember]
    public bool Data { get; set; }
    [DataMember]
    public string InstallationType { get; set; }
  }
}
