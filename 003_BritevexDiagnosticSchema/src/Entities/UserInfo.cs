/*
 * Names a user and their computer. Under data-contract serialization only ID is written, because
 * it alone is marked DataMember.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Entities
{
  [Serializable]
  [DataContract]
  public class UserInfo
  {

    [DataMember]
    public string ID { get; set; }
    public string Name { get; set; }
    public ComputerData ComputerInfo { get; set; }

  }
}
