namespace Britevex.Diagnostic.WebApp.UpdateDispatcher
{
    /// <summary>
    /// Productos con un trato propio en la instalación: Componentes y SDK se instalan junto con el
    /// producto; los demás leen sus datos de SQL de otra forma.
    /// </summary>
    public enum SpecialProducts
    {
        Componentes,
        SDK,
        Comercial,
        Nominas,
        ComercialStartPro
    }
}
