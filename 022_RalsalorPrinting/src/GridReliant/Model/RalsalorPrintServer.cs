/*
 * Wraps a System.Printing PrintServer to list local and connected print queues and to look up one
 * queue by name, returning each as a RalsalorPrintQueue. The server is created in the constructor
 * and released by Dispose.
 */
using Ralsalor.Printing.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;

namespace Ralsalor.Printing.GridReliant.Model
{
    internal class RalsalorPrintServer : IRalsalorPrintServer, IDisposable
    {
        private readonly PrintServer _server;

        public RalsalorPrintServer()
        {
            _server = new PrintServer();
        }

        public IEnumerable<IRalsalorPrintQueue> GetPrintQueues()
        {
            var defaultQueue = LocalPrintServer.GetDefaultPrintQueue();
            // Sorting descending on a bool puts the queue whose FullName matches the default queue
            // first, and the stable sort keeps the rest in server order.
            return _server.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections })
                .OrderByDescending(x => x?.FullName == defaultQueue?.FullName)
                .Select(x => new RalsalorPrintQueue(x));
        }

        public IRalsalorPrintQueue GetPrintQueue(string queueName)
        {
            return new RalsalorPrintQueue(_server.GetPrintQueue(queueName));
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            _server?.Dispose();
        }
    }
}
