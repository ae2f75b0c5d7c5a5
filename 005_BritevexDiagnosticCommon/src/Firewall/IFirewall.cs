namespace Britevex.Diagnostic.Common.Firewall
{
    /// <summary>
    /// Firewall profile definition
    /// </summary>
    public enum FirewallProfile
    {
        /// <summary>
        /// Public is zero, so an unset profile reads as Public.
        /// </summary>
        Public,
        Private
    }

    /// <summary>
    /// Status if firewall is ON
    /// </summary>
    public enum FirewallStatus
    {
        /// <summary>
        /// Active is zero, so an unset status reads as Active.
        /// </summary>
        Active,
        Inactive
    }
}
