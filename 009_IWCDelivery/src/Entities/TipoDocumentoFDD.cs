/*
 * Enumerates document kinds, each with a Description matching its name.
 */
using System.ComponentModel;

namespace IWCDelivery.Entities
{
    public enum TipoDocumentoFDD
    {
        /// <summary>
        /// NA is declared first, so it holds value 0, the default of an unset field of this type.
        /// </summary>
        [Description("NA")]
        NA,

        [Description("Comprobante")]
        Comprobante,

        [Description("OtrosDocumentos")]
        OtrosDocumentos,

        [Description("Retencion")]
        Retencion,

        [Description("ContElectronica")]
        ContElectronica
    }
}
