/*
 * Enum of result message kinds, with no serialization attributes attached.
 */
namespace Britevex.Diagnostic.Schema.Params_Results
{
    public enum MessageType
    {
        Success, Fail, warring, Error, Info, Message
    }
}
