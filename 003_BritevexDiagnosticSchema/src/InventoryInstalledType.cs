/*
 * Numbers the places where an installed component can be found, from 0 to 5. ActionType starts at
 * 1, so its default value of 0 is not a member.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
  [Serializable]
  [DataContract]
  public enum InventoryInstalledType
  {
    [EnumMember]
    WindowsRegistry = 0,
    [EnumMember]
    COM = 1,
    [EnumMember]
    FileSystem = 2,
    [EnumMember]
    DerivedApplication = 3,
    [EnumMember]
    WindowsService = 4,
    [EnumMember]
    Process = 5,
  }

  [Serializable]
  [DataContract]
  public enum ActionType
  {
    [EnumMember]
    Search = 1,
    [EnumMember]
    Install = 2,
  }




}
