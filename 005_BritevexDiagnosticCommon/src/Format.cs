namespace Britevex.Diagnostic.Common
{
    /// <summary>
    /// Serialization format
    /// </summary>
    public enum Format
    {
        /// <summary>
        /// Members carry implicit values starting at zero, so JSON is also the default.
        /// </summary>
        JSON,
        XML
    }
}
