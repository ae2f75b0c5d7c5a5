/*
 * Names an application, its installer and one subcomponent with its own installer, plus an install
 * order, and can copy itself.
 */
using Britevex.Diagnostic.Schema.Entities;
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetInstallationParams : ICloneable
  {
    [DataMember]
    public string AppName { get; set; }
    [DataMember]
    public string InstallerName { get; set; }
    [DataMember]
    public string subComponentName { get; set; }
    [DataMember]
    public string subComponentInstaller { get; set; }
    [DataMember]
    public int InstallationOrder { get; set; }


    /// <summary>
    /// MemberwiseClone copies every field. The copy shares the same strings, which cannot change,
    /// and gets its own InstallationOrder, so editing the copy leaves the original untouched.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }
  }
}
