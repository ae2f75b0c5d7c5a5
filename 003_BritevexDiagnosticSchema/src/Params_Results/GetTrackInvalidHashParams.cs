/*
 * Sends a list of FileSystem entries together with the sender's IP address and user name.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetTrackInvalidHashParams
  {
    public GetTrackInvalidHashParams()
    {
      // The type is named in full here, but it has to be the same FileSystem that FileList holds
      // for this assignment to compile.
      this.FileList = new List<Britevex.Diagnostic.Schema.Entities.FileSystem>();
    }

    [DataMember]
    public List<FileSystem> FileList { get; set; }

    [DataMember]
    public string Ip { get; set; }

    [DataMember]
    public string UserName { get; set; }
  }
}
