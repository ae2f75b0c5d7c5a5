using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
  [Serializable]
  [DataContract]
  public enum DiagnosticType
  {
    /// <summary>
    /// Zero is Producto, so an unset value reads as a product diagnosis.
    /// </summary>
    Producto = 0,
    NoProducto = 1,
    /// <summary>
    /// Kinds of product diagnosis the service keeps a version id for.
    /// </summary>
    Install = 2,
    Update = 3,
    Repair = 4,
  }
}
