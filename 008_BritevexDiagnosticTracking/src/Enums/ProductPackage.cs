namespace Britevex.Diagnostic.Tracking.Enums
{
    /// <summary>
    /// Product packages shown in the additional products tab.
    /// </summary>
    public enum ProductPackage
    {
        Financial,
        RealState,
        Professionals,
        Educational,
        HealthServices,
        Recreativo,
        HospitalityAssitance,
        FnBAssistance,
        Others
    }
}
