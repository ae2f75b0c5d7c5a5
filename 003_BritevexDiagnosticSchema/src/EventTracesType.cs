using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
  /// <summary>
  /// Trace events for each step of diagnosis, install and update.
  /// </summary>
  [Serializable]
  [DataContract]
  public enum EventTracesType
  {
    /// <summary>
    /// The numbers are explicit; renumbering would change how stored or sent values are read.
    /// </summary>
    inicioPelvefen=0,
    accesoDiagnose=1,
    obtencionComponentesInstalados=2,
    descargadoLineaBase=3,
    diagnosticoArchivos=4,
    diagnosticoLlavesRegistro=5,
    diagnosticoServiciosWindows=6,
    diagnosticoWebServices=7,
    diagnosticoPuertos=8,
    diagnosticoBaseDatosProducto=9,
    diagnosticoCom=10,
    diagnosticoProtocolosSQL=11,
    descargadoInstaladorProducto=12,
    descompresionArchivo=13,
    instalacionComponente=14,
    instalacionDependencias=15,
    accesoActualizador=16,
    obtencionProductoActualizar=17,
    descargadoProductoActualizar=18,
    reparadoArchivosyServicios=19,
    Downloads=20,
    UpdateWebController=21,
    InitialPage=22,
    DiagnosticResult=23,
    ComputerData=24,
    ProductosInstalados=25,
    StartApp=26,
    Install=27
  }
}
