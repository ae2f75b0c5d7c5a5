using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
  /// <summary>
  /// Places where an installed item can be found.
  /// </summary>
  [Serializable]
  [DataContract]
  public enum InventoryInstalledType
  {
    WindowsRegistry = 0,
    COM = 1,
    FileSystem = 2,
    DerivedApplication = 3,
    WindowsService = 4,
    Process = 5,
  }

  [Serializable]
  [DataContract]
  public enum ActionType
  {
    /// <summary>
    /// Starts at 1, so the default value 0 is neither Search nor Install.
    /// </summary>
    Search = 1,
    Install = 2,
  }




}
