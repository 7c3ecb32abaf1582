/*
 * Disposable print server contract with two Initialize overloads, one taking a server name, plus
 * queue listing and lookup by name.
 */
namespace Ralsalor.Printing.Spooling.Services
{
    using System;
    using System.Collections.Generic;
    using Printing.Models;

    public interface IRalsalorPrintServer : IDisposable
    {
        void Initialize(string printServerName);

        IEnumerable<IRalsalorPrintQueue> GetPrintQueues();

        IRalsalorPrintQueue GetPrintQueue(string queueName);

        void Initialize();
    }
}
