/*
 * Returns the list of installed applications.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetInstalledApplicationsResult
  {
    public GetInstalledApplicationsResult()
    {
      // The list starts empty, so a search that finds nothing still returns a list that can be
      // looped over.
      this.InstalledApplications = new List<InstalledApplication>();
    }

    [DataMember]
    public List<InstalledApplication> InstalledApplications { get; set; }
  }
}
