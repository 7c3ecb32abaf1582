using System.Printing;
using System.Windows.Xps;

namespace Ralsalor.Printing.Models
{
    /// <summary>
    /// A Windows print queue with the DEVMODE the program prints with.
    /// </summary>
    public interface IRalsalorPrintQueue
    {
        XpsDocumentWriter CreateXpsDocumentWriter(string description, PrintTicket printTicket);

        PrintJobInfoCollection GetPrintJobInfoCollection();

        IRalsalorPrintCapabilities GetPrintCapabilities();

        string QueueDriverName { get; }

        string QueuePortName { get; }

        string Name { get; }

        string FullName { get; }

        string PrintServerName { get; }

        int ClientPrintSchemaVersion { get; }

        byte[] DevMode { get; set; }

        /// <summary>
        /// Sets DevMode from the queue's user print ticket.
        /// </summary>
        void InitializeDevMode();
    }
}
