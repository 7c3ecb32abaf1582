using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Ralsalor.Printing.Wrappers
{
    /// <summary>
    /// A wrapper of <see cref="TcpClient"/> that supports interruptable connection
    /// </summary>
    public sealed class TcpClientWrapper : ITcpClientWrapper
    {
        #region Nested types

        /// <summary>
        /// <see cref="IAsyncResult"/> that is used with the current wrapper
        /// </summary>
        private sealed class ConnectAsyncResult : IAsyncResult, IDisposable
        {
            /// <summary>
            /// The lock to access internal fields
            /// </summary>
            private readonly object _sync = new object();

            /// <summary>
            /// A waithandle for <see cref="ConnectAsyncResult"/>
            /// </summary>
            private ManualResetEvent _waitHandle;

            /// <summary>
            /// Indicates whether <see cref="ConnectAsyncResult"/> is disposed
            /// </summary>
            private bool _isDisposed;

            /// <summary>
            /// A general information of the current asynchronous operations
            /// </summary>
            public object AsyncState
            {
                get { return null; }
            }

            /// <summary>
            /// The handler of <see cref="ConnectAsyncResult"/>
            /// </summary>
            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    lock (_sync)
                    {
                        // After Dispose, any wait on this result throws ObjectDisposedException.
                        // EndConnect disposes it, so a second EndConnect on the same result
                        // throws.
                        ThrowIfDisposed();

                        // The handle is created lazily. It starts signalled if the operation
                        // already completed. SetError sets IsCompleted and signals under the same
                        // lock, so a completion is never missed between creating and setting the
                        // handle.
                        return _waitHandle ?? (_waitHandle = new ManualResetEvent(IsCompleted));
                    }
                }
            }

            /// <summary>
            /// Indicates whether the current operation has started synchronously
            /// </summary>
            public bool CompletedSynchronously
            {
                get { return false; }
            }

            /// <summary>
            /// Indicates whether the asynchronous operation is completed
            /// </summary>
            public bool IsCompleted { get; private set; }

            /// <summary>
            /// The source of the current operation error
            /// </summary>
            public Exception ExceptionSource { get; private set; }

            /// <summary>
            /// Set an error that occured during wrapping asynchronous operation
            /// </summary>
            /// <param name="operationError">An error to set</param>
            public void SetError(Exception operationError)
            {
                lock (_sync)
                {
                    // The first completion wins and later calls are ignored. A null error marks
                    // success.
                    if (IsCompleted)
                    {
                        return;
                    }

                    ExceptionSource = operationError;
                    IsCompleted = true;

                    try
                    {
                        // The handle is null if nobody has asked for it yet. In that case the
                        // IsCompleted flag alone carries the result.
                        _waitHandle?.Set();
                    }
                    catch (ObjectDisposedException)
                    {
                        // The current instance has been disposed. It means that a user don't wait for the wrapped asynchronous operation to complete.
                        // Hence, we can ignore this exception.
                    }
                }
            }

            /// <summary>
            /// Wait until the current asynchronous operation is completed
            /// </summary>
            public void Wait()
            {
                // Blocks without a timeout until the background Connect reports success or an
                // error.
                AsyncWaitHandle.WaitOne();
            }

            /// <summary>
            /// Dispose resources hold by the current instance
            /// </summary>
            public void Dispose()
            {
                lock (_sync)
                {
                    // Dispose may be called more than once. Only the first call releases the
                    // handle.
                    if (_isDisposed)
                    {
                        return;
                    }

                    _waitHandle?.Dispose();
                    _waitHandle = null;
                    _isDisposed = true;
                }
            }

            /// <summary>
            /// Throws exception in case if <see cref="ConnectAsyncResult"/> is disposed
            /// </summary>
            private void ThrowIfDisposed()
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(GetType().FullName);
                }
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The lock to access internal fields
        /// </summary>
        private readonly object _sync = new object();

        /// <summary>
        /// Resolved IP addresses to connect with
        /// </summary>
        private readonly IReadOnlyList<IPAddress> _resolvedAddresses;

        /// <summary>
        /// The address family of the resolved IP addresses
        /// </summary>
        private readonly AddressFamily _resolvedAddressesFamilly;

        /// <summary>
        /// The instance of current <see cref="TcpClient"/> to connect with
        /// </summary>
        private TcpClient _connectionInProgressClient;

        /// <summary>
        /// The instance of <see cref="TcpClient"/> that has established the connection
        /// </summary>
        private TcpClient _interruptableConnectingClient;

        /// <summary>
        /// The address family that is used within the current wrapper
        /// </summary>
        private readonly AddressFamily _addressFamily;

        /// <summary>
        /// The number of times <see cref="Close"/> has been called
        /// </summary>
        private int _closeCount;
        #endregion

        #region Constructors

        /// <summary>
        /// Construct <see cref="TcpClientWrapper"/>
        /// </summary>
        /// <param name="resolvedAddresses">Addresses to reffer to</param>
        public TcpClientWrapper(IEnumerable<IPAddress> resolvedAddresses)
        {
            if (resolvedAddresses == null)
            {
                throw new ArgumentNullException(nameof(resolvedAddresses));
            }

            IPAddress[] actualResolvedAddresses = resolvedAddresses.Where(address => address != null && IsSupportedInternetworkingProtocol(address.AddressFamily)).Distinct().ToArray();

            if (actualResolvedAddresses.Length == 0)
            {
                throw new ArgumentException("Must contain valid IP address", nameof(resolvedAddresses));
            }

            _resolvedAddresses = actualResolvedAddresses;
            // The family of the first remaining address becomes the preferred family when ordering
            // addresses, and the value of AddressFamily.
            _resolvedAddressesFamilly = actualResolvedAddresses[0].AddressFamily;

            _addressFamily = _resolvedAddressesFamilly;
        }
        #endregion

        #region ITcpClientWrapper Members

        /// <summary>
        /// Gets a value that indicates whether <see cref="TcpClientWrapper"/> is connected to TCP 
        /// </summary>
        public bool Connected
        {
            get
            {
                lock (_sync)
                {
                    // Stays false until a connection attempt succeeds, and again after Close.
                    return _interruptableConnectingClient?.Connected ?? false;
                }
            }
        }

        /// <summary>
        /// Gets a family of addresses that is supoorted within the current wrapper
        /// </summary>
        public AddressFamily AddressFamily
        {
            get { return _addressFamily; }
        }

        /// <summary>
        /// Begins an asynchronous request for a remote network connection of a designated host and port
        /// </summary>
        /// <param name="host">A host name or IP address of a remote host</param>
        /// <param name="port">The port number of a remote host</param>
        /// <returns></returns>
        public IAsyncResult BeginConnect(string host, int port)
        {
            // Validated here so the caller gets this exception directly instead of through
            // EndConnect.
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentException("Must be initialized", nameof(host));
            }

            var connectionResult = new ConnectAsyncResult();

            // Connecting runs on a thread-pool thread. Its outcome reaches the caller only through
            // connectionResult and EndConnect.
            ThreadPool.QueueUserWorkItem(state => Connect(host, port, connectionResult));
            return connectionResult;
        }
        /// <summary>
        /// Returns the stream used to read and write data
        /// </summary>
        /// <returns>The underlying <see cref="NetworkStream"/></returns>
        public Stream GetStream()
        {
            lock (_sync)
            {
                // Returns null when no connection has been established.
                return _interruptableConnectingClient?.GetStream();
            }
        }

        /// <summary>
        /// Ends a pending asynchronous connection attempt
        /// </summary>
        /// <param name="asyncResult">An <see cref="IAsyncResult"/> representing a wrapped asynchronous connection attempt</param>
        public void EndConnect(IAsyncResult asyncResult)
        {
            // Only results returned by BeginConnect are accepted.
            ConnectAsyncResult connectionResult = asyncResult as ConnectAsyncResult;

            if (connectionResult == null)
            {
                throw new ArgumentException("Must be instance of associated type.", nameof(asyncResult));
            }

            try
            {
                connectionResult.Wait();

                if (connectionResult.ExceptionSource != null)
                {
                    // WaitHandle has been waited and the current operation has sent an error.
                    ExceptionDispatchInfo.Capture(connectionResult.ExceptionSource).Throw();
                }
            }
            finally
            {
                // Disposed in the finally block, so the wait handle is released on both success
                // and error.
                connectionResult.Dispose();
            }
        }

        /// <summary>
        /// Interrupts asynchronous connection attempt if any are and disposes <see cref="TcpClientWrapper" /> 
        /// </summary>
        public void Close()
        {
            lock (_sync)
            {
                // Closing the in-progress client from here makes a blocking Connect on the pool
                // thread throw. TryConnect handles that exception.
                _closeCount++;
                _connectionInProgressClient?.Close();
                _connectionInProgressClient = null;

                _interruptableConnectingClient?.Close();
                _interruptableConnectingClient = null;
            }
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Establish a connection with first available <see cref="IPAddress" /> by port 
        /// </summary>
        /// <param name="host">A host name or IP address to connect with</param>
        /// <param name="port">A port to connect with</param>
        /// <param name="connectionResult">An insatnce that contains <see cref="IAsyncResult"/> to notify about result of connection</param>
        private void Connect(string host, int port, ConnectAsyncResult connectionResult)
        {
            IReadOnlyList<IPAddress> resolvedHosts;

            try
            {
                resolvedHosts = ResolveHost(host);
            }
            catch (Exception exception)
            {
                // Errors are stored on the result rather than thrown. An unhandled exception on a
                // thread-pool thread would terminate the process.
                connectionResult.SetError(exception);
                return;
            }

            Exception connectionOperationException = null;
            int closeCount;
            lock (_sync)
            {
                closeCount = _closeCount;
            }

            // Addresses are tried in order and the first success ends the loop. Of the supported
            // failures, only the last one is reported.
            foreach (IPAddress resolvedHost in resolvedHosts)
            {
                lock (_sync)
                {
                    if (_closeCount != closeCount)
                    {
                        break;
                    }
                }

                try
                {
                    if (TryConnect(resolvedHost, port))
                    {
                        connectionResult.SetError(null);
                        return;
                    }
                }
                catch (Exception exception) when (IsExceptionSupported(exception))
                {
                    connectionOperationException = exception;
                }
                catch (Exception exception)
                {
                    connectionResult.SetError(exception);
                    return;
                }
            }

            // The error can be null here only when the list was empty or Close came before the
            // first attempt, because TryConnect either returns true or throws.
            connectionResult.SetError(connectionOperationException ?? new SocketException((int)SocketError.HostUnreachable));
        }

        /// <summary>
        /// Establish a connection with a given <see cref="IPAddress" /> by port 
        /// </summary>
        /// <param name="resolvedHost">A host to connect with</param>
        /// <param name="port">A port to connect with</param>
        private bool TryConnect(IPAddress resolvedHost, int port)
        {
            TcpClient currentClient = CreateClientByAddressFamily(resolvedHost.AddressFamily);

            try
            {
                // The client is published before the blocking Connect so that Close can interrupt
                // it. Any earlier in-progress client is closed.
                lock (_sync)
                {
                    _connectionInProgressClient?.Close();
                    _connectionInProgressClient = currentClient;
                }
                currentClient.Connect(resolvedHost, port);

                lock (_sync)
                {
                    // A successful client replaces and closes any earlier connected one. It also
                    // stops being the in-progress client.
                    _interruptableConnectingClient?.Close();
                    _interruptableConnectingClient = currentClient;
                    _connectionInProgressClient = null;
                }
                return true;
            }
            catch
            {
                lock (_sync)
                {
                    // The field is cleared only if it still refers to this client, since Close or
                    // a later attempt may have replaced it.
                    if (ReferenceEquals(_connectionInProgressClient, currentClient))
                    {
                        _connectionInProgressClient = null;
                    }
                }

                // The failed client is always closed. The exception is rethrown so that Connect
                // can filter it.
                currentClient.Close();
                throw;
            }
        }

        /// <summary>
        /// Get a list of supported addressess to connect with
        /// </summary>
        /// <param name="host">A host name or IP address to connect with</param>
        private IReadOnlyList<IPAddress> ResolveHost(string host)
        {
            // A literal IP address is used as is, whatever its family and whether or not it was
            // passed to the constructor.
            if (IPAddress.TryParse(host, out IPAddress hostAddress))
            {
                return new[] { hostAddress };
            }

            return GetWorkingAddresses(_resolvedAddresses ?? GetResolvedAddresses(host), _resolvedAddressesFamilly);
        }
        #endregion

        #region Static methods

        private static IReadOnlyList<IPAddress> GetResolvedAddresses(string host)
        {
            return Dns.GetHostAddresses(host).Where(IsNotNullAndSupported).Distinct().ToArray();
        }

        private static IReadOnlyList<IPAddress> GetWorkingAddresses(IEnumerable<IPAddress> resolvedAddresses, AddressFamily addressFamily)
        {
            return resolvedAddresses.OrderBy(item => item.AddressFamily == addressFamily ? 0 : 1).ThenBy(address => address.ToString(), StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Verifies that the given instance is supoorted by current wrapper
        /// </summary>
        /// <param name="ipAddress">An instance to verify</param>
        /// <returns>True if supported; otherwise false.</returns>
        private static bool IsNotNullAndSupported(IPAddress ipAddress)
        {
            return ipAddress != null && IsSupportedInternetworkingProtocol(ipAddress.AddressFamily);
        }

        /// <summary>
        /// Verifies that the given instance is supoorted by current wrapper
        /// </summary>
        /// <param name="addressFamily">An instance to verify</param>
        /// <returns>True if supported; otherwise false.</returns>
        private static bool IsSupportedInternetworkingProtocol(AddressFamily addressFamily)
        {
            return addressFamily == AddressFamily.InterNetwork || addressFamily == AddressFamily.InterNetworkV6;
        }

        /// <summary>
        /// Verifies that the given execption is supoorted by current wrapper
        /// </summary>
        /// <param name="exception">An instance to verify</param>
        /// <returns>True if supported; otherwise false.</returns>
        private static bool IsExceptionSupported(Exception exception)
        {
            // Only these exception types move Connect on to the next address. Any other type
            // escapes the loop.
            return exception is SocketException || exception is IOException || exception is ObjectDisposedException;
        }

        /// <summary>
        /// Create a <see cref="TcpClient"/> of an associated address family
        /// </summary>
        /// <param name="addressFamily">An address family to get a client for</param>
        /// <returns>An instance of <see cref="TcpClient" /> to interact with.</returns>
        private static TcpClient CreateClientByAddressFamily(AddressFamily addressFamily)
        {
            // Both timeouts are 1000 ms. They apply to sends and receives on the stream, not to
            // the Connect call.
            return new TcpClient(addressFamily) { ReceiveTimeout = (int)TimeSpan.FromSeconds(1).TotalMilliseconds, SendTimeout = (int)TimeSpan.FromSeconds(1).TotalMilliseconds };
        }
        #endregion
    }
}
