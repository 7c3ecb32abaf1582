/*
 * Wraps a System.Printing PrintServer that stays null until one of the Initialize overloads runs.
 * The parameterless overload uses the local server, and the other uses a named one. GetPrintQueues
 * lists local and connected queues with the default queue first. Dispose releases the underlying
 * server.
 */
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Spooling.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;

namespace Ralsalor.Printing.Spooling.Services
{
    /// <inheritdoc />
    internal class RalsalorPrintServer : IRalsalorPrintServer, IDisposable
    {
        private PrintServer _printServer;

        /// <inheritdoc />
        public void Initialize()
        {
            _printServer = new PrintServer();
        }

        /// <inheritdoc />
        public void Initialize(string printServerName)
        {
            _printServer = new PrintServer(printServerName);
        }

        /// <inheritdoc />
        public IEnumerable<IRalsalorPrintQueue> GetPrintQueues()
        {
            // Without this guard, enumerating before Initialize would fail on a null server.
            if (_printServer == null)
            {
                throw new InvalidOperationException("Initialization has not been executed yet.");
            }
            var defaultPrintQueue = LocalPrintServer.GetDefaultPrintQueue();
            // OrderByDescending on a bool puts true first. The queue whose FullName equals the
            // local default comes first, and the rest keep their order. Each queue is wrapped only
            // when the result is enumerated.
            return _printServer.GetPrintQueues(new[]
            {
                EnumeratedPrintQueueTypes.Local,
                EnumeratedPrintQueueTypes.Connections,
            })
                .OrderByDescending(x => x?.FullName == defaultPrintQueue?.FullName)
                .Select(x => new RalsalorPrintQueue(x));
        }

        /// <inheritdoc />
        public IRalsalorPrintQueue GetPrintQueue(string queueName)
        {
            // This method has no initialization guard, so calling it before Initialize throws
            // NullReferenceException.
            return new RalsalorPrintQueue(_printServer.GetPrintQueue(queueName));
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is ignored, and the server is disposed on every call.
            _printServer?.Dispose();
        }
    }
}
