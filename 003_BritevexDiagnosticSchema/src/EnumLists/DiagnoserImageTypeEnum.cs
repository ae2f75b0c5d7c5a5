/*
 * Four diagnostic outcome levels numbered from 1; the default zero matches none.
 */
namespace Britevex.Diagnostic.Schema.EnumLists
{
    public enum DiagnoserImageTypeEnum
    {
        OK = 1,
        ERROR = 2,
        WARNING = 3,
        INFO = 4
    }
}
