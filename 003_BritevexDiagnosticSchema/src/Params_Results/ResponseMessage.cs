/*
 * Holds one message text and its MessageType for a Response.
 */
namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class ResponseMessage
  {
    public string  message { get; set; }
    public MessageType type { get; set; }
  }
}
