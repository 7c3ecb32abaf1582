using System.Printing;
using System.Windows.Xps;

namespace Ralsalor.Printing.Spooling.Models;

public partial class RalsalorPrintQueue
{
    #region Methods

    /// <summary>
    /// The description becomes the job name in the spooler. The ticket is set as the queue's user
    /// ticket (not committed), so the job-level ticket put in by OnWritingPrintTicketRequired is
    /// this one.
    /// </summary>
    private XpsDocumentWriter CreateWriterFor(string description, PrintTicket printTicket)
    {
        _queue.CurrentJobSettings.Description = description;
        _queue.UserPrintTicket = printTicket;

        XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(_queue);
        writer.WritingPrintTicketRequired += OnWritingPrintTicketRequired;
        return writer;
    }

    #endregion
}
