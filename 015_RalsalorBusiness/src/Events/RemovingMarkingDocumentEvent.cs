/*
 * Event type carrying the marking document that is about to be removed.
 */
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Events
{
    public class RemovingMarkingDocumentEvent : CompositePresentationEvent<IMarkingDocument>
    {
    }
}
