using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  /// <summary>
  /// Update found for one product: what the connector reports (EjecutaUpdate, MostrarDialogo,
  /// Mensaje) and what the updater pages show and send back (Producto, versions, download mode,
  /// gl_* values).
  /// </summary>
  [Serializable]
  [DataContract]
  public class UpdateResult
  {
    [DataMember]
    public bool EjecutaUpdate { get; set; }
    [DataMember]
    public bool MostrarDialogo { get; set; }
    [DataMember]
    public string Mensaje { get; set; }
    [DataMember]
    public string Producto { get; set; }
    [DataMember]
    public string VersionLocal { get; set; }
    /// <summary>
    /// Version the product can be updated to; empty when it is up to date.
    /// </summary>
    [DataMember]
    public string VersionActualizable { get; set; }
    [DataMember]
    public string TipoInstalacion { get; set; }
    /// <summary>
    /// "Automatica" or "Controlada".
    /// </summary>
    [DataMember]
    public string DownloadMode { get; set; }
    [DataMember]
    public string gl_system { get; set; }
    [DataMember]
    public string gl_versionUpdate { get; set; }
    [DataMember]
    public string gl_installationType { get; set; }
    [DataMember]
    public string gl_diagnosticType { get; set; }
  }
}
