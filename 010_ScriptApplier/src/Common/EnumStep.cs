namespace ScriptApplier.Common
{
    /// <summary>
    /// Step a validation result asks for: 0 - nada, 1 - todo correcto, 2 - fix, 3 - apply.
    /// </summary>
    public enum EnumStep
    {
        notStep = 0,
        ok = 1,
        fix = 2,
        apply = 3
    }
}
