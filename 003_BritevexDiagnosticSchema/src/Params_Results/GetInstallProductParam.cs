/*
 * Lists the components to install for a system and version, each with its order, name, parameters
 * and installer. It also carries the SQL instance, the password and an install message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetInstallProductParam
  {
    public GetInstallProductParam()
    {
      // The list starts empty so components can be added right away.
      this.InstallProduct = new List<InstallProduct>();
    }

    [DataMember]
    public List<InstallProduct> InstallProduct { get; set; }

    [DataMember]
    public string System { get; set; }

    [DataMember]
    public string Version { get; set; }

    [DataMember]
    public string SQLInstance { get; set; }

    [DataMember]
    public string SQLPassword { get; set; }

    [DataMember]
    public string MsgInstall { get; set; }

  }

  [DataContract]
  public class InstallProduct
  {
    /// <summary>
    /// The list keeps the order in which entries were added. InstallationOrder is stored here but
    /// never applied to that order.
    /// </summary>
    [DataMember]
    public int InstallationOrder { get; set; }
    [DataMember]
    public string ComponentName { get; set; }
    [DataMember]
    public string Params { get; set; }
    [DataMember]
    public string InstallerName { get; set; }
  }

}
