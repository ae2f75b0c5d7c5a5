/*
 * Describes an upload: a unique id, the target container, the file name, a file count and a
 * hash256 string.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetFileUploadParam
  {
    [DataMember]
    public string UniqueId { get; set; }
    [DataMember]
    public string ContainerName { get; set; }
    [DataMember]
    public string FileName { get; set; }
    [DataMember]
    public int FileCount { get; set; }
    [DataMember]
    public string hash256 { get; set; }
  }
}
