/*
 * Wraps TCP client operations: asynchronous begin/end connect, connection state, address family,
 * stream access and close.
 */
namespace Ralsalor.Printing.Wrappers
{
    using System;
    using System.IO;
    using System.Net.Sockets;

    public interface ITcpClientWrapper
    {
        bool Connected { get; }

        AddressFamily AddressFamily { get; }

        IAsyncResult BeginConnect(string host, int port);

        Stream GetStream();

        /// <summary>
        /// Expects the IAsyncResult that BeginConnect returned.
        /// </summary>
        void EndConnect(IAsyncResult asyncResult);

        void Close();
    }
}
