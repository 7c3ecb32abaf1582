/*
 * Exercises the network printer connector base through a subclass that exposes its send-and-read
 * and send methods to a command's Run. Against a loopback listener that echoes an ACK, the
 * command's predicate decides the result and the connection stays open. With no listener, the
 * exchange throws.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Connector;
using Ralsalor.Printing.Factories;
using Ralsalor.Printing.Models;
using Xunit;

namespace Ralsalor.Tests.P011
{
    public class NetworkConnectorTests
    {
        private sealed class Connector : NetworkPrinterConnectorBase
        {
            public Connector(string host, int port) : base(null, null, new TcpClientWrapperFactory())
            {
                DevicePath = host;
                DevicePort = port;
            }

            /// <summary>
            /// Passes the base's protected send-and-read and send methods to the command's Run and
            /// returns whatever Run returns.
            /// </summary>
            public bool Exchange(IPrinterConnectorCommand command) => command.Run(SendAndReadInternal, SendInternal);
        }

        [Fact]
        public async Task SendsTheCommandOverTcpAndChecksTheReplyWithThePredicate()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var printer = Task.Run(() =>
            {
                // Answers every two-byte request with ACK and the request's second byte.
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var request = new byte[2];
                    // A read shorter than two bytes ends the loop. That includes the zero-byte
                    // read at end of stream once the connector is disposed, which lets the awaited
                    // task finish.
                    while (stream.Read(request, 0, 2) == 2)
                    {
                        stream.Write(new byte[] { 0x06, request[1] }, 0, 2);
                    }
                }
            });

            using (var connector = new Connector("127.0.0.1", port))
            {
                var accepted = new PrinterConnectorCommand { Buffer = new byte[] { 0x1B, 0x05 }, ReadAmount = 2, Predicate = reply => reply[0] == 0x06 };
                // The reply to 0x1B 0x07 is 0x06 0x07, so reply[1] == 0x05 is false.
                var refused = new PrinterConnectorCommand { Buffer = new byte[] { 0x1B, 0x07 }, ReadAmount = 2, Predicate = reply => reply[1] == 0x05 };

                Assert.True(connector.Exchange(accepted));
                Assert.Equal(new byte[] { 0x06, 0x05 }, accepted.ReadBuffer);
                Assert.False(connector.Exchange(refused));
                // A failed predicate leaves the connection open.
                Assert.True(connector.IsConnected);
            }

            await printer;
            listener.Stop();
        }

        [Fact]
        public void ThrowsWhenNoPrinterListens()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopped at once, so the port is known to have no listener.
            listener.Stop();

            using (var connector = new Connector("127.0.0.1", port))
            {
                var command = new PrinterConnectorCommand { Buffer = new byte[] { 0x1B, 0x05 }, ReadAmount = 2 };

                Assert.Throws<ApiException>(() => connector.Exchange(command));
                // The failed connect leaves the connector disconnected.
                Assert.False(connector.IsConnected);
            }
        }
    }
}
