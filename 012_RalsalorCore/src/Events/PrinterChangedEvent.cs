/*
 * Pub-sub event whose payload pairs two ints, a document id and a printer id.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    /// <summary>
    /// Immutable payload; both ids are set once and not validated.
    /// </summary>
    public class PrinterChangedData
    {
        public PrinterChangedData(int markingDocumentId, int printerId)
        {
            MarkingDocumentId = markingDocumentId;
            PrinterId = printerId;
        }

        public int MarkingDocumentId { get; }

        public int PrinterId { get; }
    }

    public class PrinterChangedEvent : CompositePresentationEvent<PrinterChangedData>
    {
    }
}
