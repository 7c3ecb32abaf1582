/*
 * Event type carrying the marking document that has just been added.
 */
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Events
{
    public class MarkingDocumentAddedEvent : CompositePresentationEvent<IMarkingDocument>
    {
    }
}
