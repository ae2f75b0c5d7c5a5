using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Body of api/BaseLineLocal/SaveEndUserDatas: the end user's data as the page edited it.
  /// </summary>
  [Serializable]
  [DataContract]
  public class GetDataFromEndUser
  {
    [DataMember]
    public GetUserData AllData { get; set; }
  }
}
