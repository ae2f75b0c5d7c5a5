using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Download setting of each product: Installed is 1 when the product is on this machine and
  /// DownloadMode is "automatica" or "manual".
  /// </summary>
  [Serializable]
  [DataContract]
  public class GetDownloadMode
  {
    public GetDownloadMode()
    {
      this.downloadDatas = new List<DownloadData>();
    }

    [DataMember]
    public List<DownloadData> downloadDatas { get; set; }

    [Serializable]
    [DataContract]
    public class DownloadData
    {
      [DataMember]
      public int Installed { get; set; }
      [DataMember]
      public string DownloadMode { get; set; }
      [DataMember]
      public string Product { get; set; }
    }
  }
}
