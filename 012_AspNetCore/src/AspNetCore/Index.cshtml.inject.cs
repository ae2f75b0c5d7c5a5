namespace AspNetCore
{
    /// <summary>
    /// Injected half of the Index view: the Html helper its partials are rendered with.
    /// </summary>
    public partial class Views_Instalador_Index
    {
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
