/*
 * Wraps a System.Printing PrintQueue behind IRalsalorPrintQueue. It passes through names, job
 * information and capabilities, the last wrapped in RalsalorPrintCapabilities, and holds a DEVMODE
 * byte buffer. InitializeDevMode fills that buffer from the queue's user print ticket; until it or
 * the setter runs, DevMode is null. Creating the document writer is handed to CreateWriterFor.
 */
using System.Printing;
using System.Printing.Interop;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;
using Ralsalor.Printing.GridReliant.Model;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.Spooling.Models;

public partial class RalsalorPrintQueue : IRalsalorPrintQueue
{
    #region Vars

    private readonly PrintQueue _queue;
    private readonly string _printServerName;

    private byte[] _devMode;

    #endregion

    #region Constructor

    public RalsalorPrintQueue(PrintQueue queue)
    {
        _queue = queue;
        // The server name is read once here and is null when the queue has no hosting server.
        _printServerName = _queue.HostingPrintServer?.Name;
    }

    #endregion

    #region Methods

    public XpsDocumentWriter CreateXpsDocumentWriter(string description, PrintTicket printTicket)
    {
        return CreateWriterFor(description, printTicket);
    }

    public PrintJobInfoCollection GetPrintJobInfoCollection()
    {
        return _queue.GetPrintJobInfoCollection();
    }

    public IRalsalorPrintCapabilities GetPrintCapabilities()
    {
        return new RalsalorPrintCapabilities(_queue.GetPrintCapabilities());
    }

    /// <summary>
    /// Null when the queue reports no driver or port.
    /// </summary>
    public string QueueDriverName => _queue.QueueDriver?.Name;
    public string QueuePortName => _queue.QueuePort?.Name;

    public string Name => _queue.Name;

    public string FullName => _queue.FullName;

    public string PrintServerName => _printServerName;

    public int ClientPrintSchemaVersion => _queue.ClientPrintSchemaVersion;

    public byte[] DevMode
    {
        get => _devMode;
        set => _devMode = value;
    }

    public void InitializeDevMode()
    {
        // The converter targets this queue's driver and schema version; the using block disposes
        // it after the single conversion.
        using (PrintTicketConverter converter =
               new PrintTicketConverter(_queue.FullName, _queue.ClientPrintSchemaVersion))
        {
            // UserDefault makes settings the ticket leaves unspecified come from the user's
            // default DEVMODE.
            DevMode = converter.ConvertPrintTicketToDevMode(_queue.UserPrintTicket,
                BaseDevModeType.UserDefault);
        }
    }

    #endregion

    #region Events handlers

    private void OnWritingPrintTicketRequired(object sender, WritingPrintTicketRequiredEventArgs e)
    {
        // Only the fixed-document-sequence level gets the queue's user ticket. The document and
        // page levels keep whatever ticket the writer supplies.
        if (e.CurrentPrintTicketLevel != PrintTicketLevel.FixedDocumentSequencePrintTicket) return;
        e.CurrentPrintTicket = _queue.UserPrintTicket;
    }

    #endregion
}
