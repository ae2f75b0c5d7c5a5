/*
 * Holds the request id for the error view, shown only when non-empty.
 */
namespace Britevex.Diagnostic.WebApp.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
