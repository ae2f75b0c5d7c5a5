/*
 * Returns a list of file versions. Each entry names a file in a container for one system version,
 * with its size and date kept as strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class GetFileVersionResult
  {
    public GetFileVersionResult()
    {
      // The list starts empty, so an empty result still gives callers a list to loop over.
      this.FileVersionList = new List<FileVersion>();
    }

    [DataMember]
    public List<FileVersion> FileVersionList { get; set; }
  }

  public class FileVersion
  {
    [DataMember]
    public Guid SystemVersionId { get; set; }

    [DataMember]
    public string FileName { get; set; }
    [DataMember]
    public string Size { get; set; }
    [DataMember]
    public string Date { get; set; }

    [DataMember]
    public string ContainerName { get; set; }
  }
}
