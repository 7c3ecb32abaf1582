/*
 * Declares a disposable print-server contract offering initialization, optionally by server name,
 * and lookup of its print queues.
 */
using System;
using System.Collections.Generic;

namespace Ralsalor.Printing.Models
{
    public interface IRalsalorPrintServer : IDisposable
    {
        void Initialize();

        void Initialize(string printServerName);

        IEnumerable<IRalsalorPrintQueue> GetPrintQueues();

        IRalsalorPrintQueue GetPrintQueue(string queueName);
    }
}
