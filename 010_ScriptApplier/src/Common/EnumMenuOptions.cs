namespace ScriptApplier.Common
{
    /// <summary>
    /// Result of Schema_SP_ValidateDB when the database matches its template.
    /// </summary>
    public enum EnumMenuOptions
    {
        ExistsDB = 1
    }
}
