/*
 * Declares an event whose payload is a PrintDocumentRequest; it adds no members.
 */
using Ralsalor.Core.Events;
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.Events
{
    public class PrintDocumentRequestEvent : CompositePresentationEvent<PrintDocumentRequest> { }
}
