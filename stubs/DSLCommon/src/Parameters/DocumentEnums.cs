// Stand-in for DSLCommon's document enums (maker's library, not served): only the members the callers use.
namespace DSLCommon.Parameters
{
    public enum ModelDocument
    {
        None
    }

    public enum DocumentType
    {
        PDF
    }
}
