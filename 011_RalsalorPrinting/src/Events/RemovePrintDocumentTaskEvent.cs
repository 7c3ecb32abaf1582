/*
 * Declares an event whose payload is a single IPrintDocumentTask; it adds no members.
 */
using Ralsalor.Core.Events;
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.Events
{
    public class RemovePrintDocumentTaskEvent : CompositePresentationEvent<IPrintDocumentTask> { }
}
