using Ralsalor.Printing.Wrappers;

namespace Ralsalor.Printing.Factories
{
    /// <summary>
    /// Creates the TCP client of a network printer connector.
    /// </summary>
    public interface ITcpClientWrapperFactory
    {
        /// <summary>
        /// The host is an IP address or a host name; a name is resolved here.
        /// </summary>
        ITcpClientWrapper Create(string host);
    }
}
