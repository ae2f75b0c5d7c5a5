/*
 * Contract for entries exposing settable Instance, SpName and Order values.
 */
namespace ScriptApplier.MapConfig.Interface
{
    public interface IDictionaryElement
    {
        string Instance { get; set; }
        string SpName { get; set; }
        int Order { get; set; }
    }
}
