/*
 * Returns a list of systems. Each has an id, a description, a registry key, subkey and value, a
 * flag saying whether it is a product, and a display text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;


namespace Britevex.Diagnostic.Schema.Params_Results
{
  [Serializable]
  [DataContract]
  public class GetSystemListResult
  {


    /// <summary>
    /// This is a public field rather than a property; it is still serialized because it carries
    /// DataMember.
    /// </summary>
    [DataMember]
    public List<SystemResult> systemListResult = new List<SystemResult>();

    public GetSystemListResult()
    {
      this.systemListResult = new List<SystemResult>();
    }

    /// <summary>
    /// SystemResult is nested, so code outside this class must refer to it as
    /// GetSystemListResult.SystemResult.
    /// </summary>
    public class SystemResult
    {

      [DataMember]
      public Guid ID { get; set; }

      [DataMember]
      public string Description { get; set; }

      [DataMember]
      public string regKey { get; set; }

      [DataMember]
      public string regSKey { get; set; }

      [DataMember]
      public string regValue { get; set; }

      [DataMember]
      public bool IsProduct { get; set; }

      [DataMember]
      public string DisplayAs { get; set; }


    }
  }
}
