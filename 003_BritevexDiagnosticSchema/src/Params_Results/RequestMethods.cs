namespace Britevex.Diagnostic.Schema.Params_Results
{
    /// <summary>
    /// Método para la consulta de WebService
    /// </summary>
    public enum RequestMethods { GET, POST}
}
