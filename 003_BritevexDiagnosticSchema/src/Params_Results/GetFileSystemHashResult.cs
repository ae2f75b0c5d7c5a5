/*
 * Returns a list of file hashes, each tied to an id by a Guid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class GetFileSystemHashResult
  {
    public GetFileSystemHashResult()
    {
      // The list starts empty, so callers can add to it or loop over it without first checking for
      // null.
      this.FileSystemHash = new List<FileSystemHash>();
    }

    [DataMember]
    public List<FileSystemHash> FileSystemHash { get; set; }

  }

  public class FileSystemHash
  {
    [DataMember]
    public Guid ID { get; set; }
    [DataMember]
    public string Hash { get; set; }
  }
}
