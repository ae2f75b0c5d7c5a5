namespace Britevex.Diagnostic.Common.SQL
{
    /// <summary>
    /// Simple password score
    /// </summary>
    public enum PasswordScore
    {
        /// <summary>
        /// Order runs weakest to strongest, so scores compare by numeric value.
        /// </summary>
        Blank,
        VeryWeak,
        Weak,
        Medium,
        Strong,
        VeryStrong
    }
}
