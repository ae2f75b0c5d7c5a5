namespace Britevex.Diagnostic.Common.Port
{
    /// <summary>
    /// Base para Port
    /// </summary>
    public interface IPort
    {
        /// <summary>
        /// Determines whether the specified host is open.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="timeout">The timeout.</param>
        bool IsOpen(string host,string port, int timeout);

        /// <summary>
        /// Determines whether the specified host is close.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="timeout">The timeout.</param>
        bool IsClose(string host, string port, int timeout);

        /// <summary>
        /// Opens the specified host.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="timeout">The timeout.</param>
        bool Open(string host, string port, int timeout);

        /// <summary>
        /// Closes the specified host.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="timeout">The timeout.</param>
        bool Close(string host, string port, int timeout);
    }
}
