/*
 * Talks to a printer over TCP for the exchanges that PrinterConnectorBase starts as tasks. Connect
 * resolves the host through the TCP client factory, waits up to ConnectTimeout for the connection
 * and keeps the client and its stream, and Disconnect drops both. SendInternal and
 * SendAndReadInternal reach the stream through GetConnectedStream, which connects on demand, so a
 * lost connection is reopened by the next exchange. Every member touching the connection takes the
 * shared Locker; C# locks are re-entrant on one thread, so nested calls such as
 * SendAndReadInternal into SendInternal into Connect do not block. Write, read and connect
 * failures reach callers as ApiException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Factories;
using Ralsalor.Printing.Wrappers;

namespace Ralsalor.Printing.Connector
{
    /// <summary>
    /// A printer reached over TCP. The connection is opened on first use and again after a
    /// Disconnect; a connection attempt that takes longer than the connect timeout is given up.
    /// </summary>
    public abstract class NetworkPrinterConnectorBase : PrinterConnectorBase, INetworkPrinterConnector
    {
        /// <summary>
        /// Milliseconds a connection attempt may take.
        /// </summary>
        private const int ConnectTimeout = 5000;

        /// <summary>
        /// Comes from the caller, or is a new TcpClientWrapperFactory when the shorter constructor
        /// is used.
        /// </summary>
        private readonly ITcpClientWrapperFactory _tcpClientWrapperFactory;
        /// <summary>
        /// _tcpClient and _stream are set together only by a successful Connect and cleared
        /// together by Disconnect, so _stream is null whenever no client is stored.
        /// </summary>
        private ITcpClientWrapper _tcpClient;
        private Stream _stream;
        /// <summary>
        /// Host and port are set by derived connectors and read at each Connect, so a change takes
        /// effect at the next connection.
        /// </summary>
        private string _devicePath;
        private int _devicePort;

        protected NetworkPrinterConnectorBase(ITaskFactoryWrapper taskFactoryWrapper,
            IPrinterConnectorTaskManagerService printerConnectorTaskManagerService,
            ITcpClientWrapperFactory tcpClientWrapperFactory)
            : base(printerConnectorTaskManagerService, taskFactoryWrapper)
        {
            _tcpClientWrapperFactory = tcpClientWrapperFactory;
        }

        protected NetworkPrinterConnectorBase(ITaskFactoryWrapper taskFactoryWrapper,
            IPrinterConnectorTaskManagerService printerConnectorTaskManagerService)
            : this(taskFactoryWrapper, printerConnectorTaskManagerService, new TcpClientWrapperFactory())
        {
        }

        public string DevicePath
        {
            get { return _devicePath; }
            protected set { _devicePath = value; }
        }

        public int DevicePort
        {
            get { return _devicePort; }
            protected set { _devicePort = value; }
        }

        public override string Name => string.Format(CultureInfo.InvariantCulture, "{0}:{1}", DevicePath, DevicePort);

        public bool IsConnected
        {
            get
            {
                lock (Locker)
                {
                    // False before the first Connect and after Disconnect, because no client is
                    // stored then.
                    return _tcpClient?.Connected ?? false;
                }
            }
        }

        /// <summary>
        /// False when the host cannot be resolved or reached in time; a connection that is open
        /// already is kept.
        /// </summary>
        public bool Connect()
        {
            lock (Locker)
            {
                if (IsConnected)
                {
                    return true;
                }

                // A stored client that no longer reports a connection is closed and dropped before
                // a new one is made.
                Disconnect();

                ITcpClientWrapper tcpClient = null;
                try
                {
                    // Resolving a host name that does not resolve throws SocketException, which
                    // the filter below turns into a false result.
                    tcpClient = _tcpClientWrapperFactory.Create(DevicePath);
                    var connectResult = tcpClient.BeginConnect(DevicePath, DevicePort);

                    // Closing the client interrupts the attempt, and EndConnect then throws.
                    if (!connectResult.AsyncWaitHandle.WaitOne(ConnectTimeout))
                    {
                        tcpClient.Close();
                    }

                    tcpClient.EndConnect(connectResult);
                }
                catch (Exception exception) when (exception is SocketException || exception is IOException || exception is ObjectDisposedException || exception is ArgumentException)
                {
                    // The client is still null when Create itself threw.
                    tcpClient?.Close();
                    return false;
                }

                // Catches an attempt that ended without an exception but also without a
                // connection.
                if (!tcpClient.Connected)
                {
                    tcpClient.Close();
                    return false;
                }

                // Only a connected client is kept, so IsConnected is true right after a true
                // result.
                _tcpClient = tcpClient;
                _stream = tcpClient.GetStream();
                return true;
            }
        }

        public void Disconnect()
        {
            lock (Locker)
            {
                // The stream belongs to the client, so it is dropped with it and never outlives
                // the connection.
                _stream = null;
                _tcpClient?.Close();
                _tcpClient = null;
            }
        }

        protected override int SendInternal(byte[] buffer, int offset, int count)
        {
            lock (Locker)
            {
                // Connects if needed, and throws ApiException when that fails.
                var stream = GetConnectedStream();
                try
                {
                    stream.Write(buffer, offset, count);
                }
                catch (IOException exception)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Writing to {0} failed.", Name), exception);
                }

                // The full count is reported, because Stream.Write either writes every requested
                // byte or throws.
                return count;
            }
        }

        /// <summary>
        /// Reads until at least minReadAmount bytes have come, at most maxReadAmount; the reply is
        /// cut to the bytes read. A reply that stays shorter than minReadAmount throws.
        /// </summary>
        protected override byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
        {
            lock (Locker)
            {
                // Runs under the same lock, so no other exchange can get between the command and
                // its reply.
                SendInternal(sendBuffer, 0, sendBuffer.Length);

                var stream = GetConnectedStream();
                // Sized to the largest reply; each Read asks only for the room left, so the buffer
                // cannot overflow.
                var data = new byte[maxReadAmount];
                var totalRead = 0;
                try
                {
                    do
                    {
                        var read = stream.Read(data, totalRead, maxReadAmount - totalRead);
                        // A zero-byte read means the other side closed the stream; the loop stops
                        // and the length check below decides.
                        if (read == 0)
                        {
                            break;
                        }

                        totalRead += read;
                    }
                    while (totalRead < minReadAmount && totalRead < maxReadAmount);
                }
                catch (IOException exception)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Reading from {0} failed after {1} bytes.", Name, totalRead), exception);
                }

                // With minReadAmount 4 and maxReadAmount 16, reads of 3 and then 5 bytes stop the
                // loop at 8 and return 8 bytes; a close after the 3 bytes throws here instead.
                if (totalRead < minReadAmount)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, "{0} answered {1} bytes, expecting at least {2}.", Name, totalRead, minReadAmount));
                }

                return data.Take(totalRead).ToArray();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // The connection is closed only on explicit disposal, not from a finalizer.
                Disconnect();
            }

            base.Dispose(disposing);
        }

        private Stream GetConnectedStream()
        {
            if (!IsConnected && !Connect())
            {
                throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Cannot connect to {0}.", Name));
            }

            return _stream;
        }
    }
}
