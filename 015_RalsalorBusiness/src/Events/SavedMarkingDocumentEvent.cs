/*
 * Event type carrying the marking document that has just been saved.
 */
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Events
{
    public class SavedMarkingDocumentEvent : CompositePresentationEvent<IMarkingDocument>
    {
    }
}
