/*
 * Numbers the traced steps and screens, from start-up through diagnosis, download, decompression,
 * installation, update and repair, as values 0 to 27 with no gaps.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
  [Serializable]
  [DataContract]
  public enum EventTracesType
  {
    /// <summary>
    /// Because the enum carries DataContract, only members marked EnumMember can be serialized, and
    /// each one is written by its name. Renaming a member therefore breaks data that was sent or
    /// stored under the old name.
    /// </summary>
    [EnumMember]
    inicioPelvefen=0,
    [EnumMember]
    accesoDiagnose=1,
    [EnumMember]
    obtencionComponentesInstalados=2,
    [EnumMember]
    descargadoLineaBase=3,
    [EnumMember]
    diagnosticoArchivos=4,
    [EnumMember]
    diagnosticoLlavesRegistro=5,
    [EnumMember]
    diagnosticoServiciosWindows=6,
    [EnumMember]
    diagnosticoWebServices=7,
    [EnumMember]
    diagnosticoPuertos=8,
    [EnumMember]
    diagnosticoBaseDatosProducto=9,
    [EnumMember]
    diagnosticoCom=10,
    [EnumMember]
    diagnosticoProtocolosSQL=11,
    [EnumMember]
    descargadoInstaladorProducto=12,
    [EnumMember]
    descompresionArchivo=13,
    [EnumMember]
    instalacionComponente=14,
    [EnumMember]
    instalacionDependencias=15,
    [EnumMember]
    accesoActualizador=16,
    [EnumMember]
    obtencionProductoActualizar=17,
    [EnumMember]
    descargadoProductoActualizar=18,
    [EnumMember]
    reparadoArchivosyServicios=19,
    /// <summary>
    /// From 20 onward the members have English names, but the numbers carry on in the same
    /// sequence. A new member must not reuse any number already taken.
    /// </summary>
    [EnumMember]
    Downloads=20,
    [EnumMember]
    UpdateWebController=21,
    [EnumMember]
    InitialPage=22,
    [EnumMember]
    DiagnosticResult=23,
    [EnumMember]
    ComputerData=24,
    [EnumMember]
    ProductosInstalados=25,
    [EnumMember]
    StartApp=26,
    /// <summary>
    /// Install, at 27, is currently the highest value.
    /// </summary>
    [EnumMember]
    Install=27
  }
}
