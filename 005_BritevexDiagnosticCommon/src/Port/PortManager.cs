/*
 * Implements IPort by forwarding each call to the static PortUtil method of the same name. The
 * timeout is passed on only by Open and Close; IsOpen and IsClose ignore it.
 */
namespace Britevex.Diagnostic.Common.Port
{
    public class PortManager : IPort
    {
        public bool Close(string host, string port, int timeout)
        {
            return PortUtil.Close(host, port, timeout);
        }

        public bool IsClose(string host, string port, int timeout)
        {
            return PortUtil.IsClose(host, port);
        }

        public bool IsOpen(string host, string port, int timeout)
        {
            return PortUtil.IsOpen(host, port);
        }

        public bool Open(string host, string port, int timeout)
        {
            return PortUtil.Open(host, port, timeout);
        }
    }
}
