namespace Britevex.Diagnostic.WebApp.UpdateDispatcher
{
    /// <summary>
    /// Productos que LinkSystems instala, descarga y actualiza; sus nombres son los de SystemList.
    /// </summary>
    public enum AditionalProducts
    {
        Contabilidad,
        Bancos,
        Comercial,
        Nominas,
        ComercialStartPro,
        FacturaElectronica
    }
}
