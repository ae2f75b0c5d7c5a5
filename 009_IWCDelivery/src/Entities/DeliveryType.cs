/*
 * Enumerates delivery kinds, each tagged with a Description attribute whose text equals the member
 * name.
 */
using System.ComponentModel;

namespace IWCDelivery.Entities
{
    /// <summary>
    /// Implicit values run 0 to 9 in declaration order, so reordering or inserting members changes
    /// the numbers of existing ones.
    /// </summary>
    public enum DeliveryType
    {
        [Description("SACI")]
        SACI,

        [Description("REPORTING")]
        REPORTING,

        [Description("DIGITALSTORAGE")]
        DIGITALSTORAGE,

        [Description("ADMINPAQ")]
        ADMINPAQ,

        [Description("CONTABILIDAD")]
        CONTABILIDAD,

        [Description("BANCOS")]
        BANCOS,

        [Description("CUSTOM")]
        CUSTOM,

        [Description("NOMINAS")]
        NOMINAS,

        [Description("FACTURAELECTRONICA")]
        FACTURAELECTRONICA,

        [Description("PUNTODEVENTA")]
        PUNTODEVENTA

    }
}
