using System.Net;
using Ralsalor.Printing.Wrappers;

namespace Ralsalor.Printing.Factories
{
    public class TcpClientWrapperFactory : ITcpClientWrapperFactory
    {
        /// <summary>
        /// Throws SocketException when a host name cannot be resolved.
        /// </summary>
        public ITcpClientWrapper Create(string host)
        {
            var addresses = IPAddress.TryParse(host, out var address)
                ? new[] { address }
                : Dns.GetHostAddresses(host);

            return new TcpClientWrapper(addresses);
        }
    }
}
