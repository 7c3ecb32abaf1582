/*
 * Contract for listing print queues and fetching one queue by queue and server name.
 */
namespace Ralsalor.Printing.Spooling.Services
{
    using System.Collections.Generic;
    using Printing.Models;

    public interface IPrintServerWrapper
    {
        IEnumerable<IRalsalorPrintQueue> GetPrintersQueues();

        IRalsalorPrintQueue GetPrintQueue(string queueName, string printServerName);
    }
}
