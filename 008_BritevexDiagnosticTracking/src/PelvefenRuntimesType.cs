/*
 * Lists the runtime environments as int values, with zero for Undefined.
 */
namespace Britevex.Diagnostic.Tracking
{
    public enum PelvefenRuntimesType : int
    {
        Undefined = 0,
        Production = 1,
        Test = 2,
        Development = 3
    }
}
