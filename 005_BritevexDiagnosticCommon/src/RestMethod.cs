namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Simple base to select Http Method
    /// </summary>
    public enum RestMethod
    {
        /// <summary>
        /// GET is zero and the default method.
        /// </summary>
        GET,
        PUT,
        POST,
        DELETE
    }
}
