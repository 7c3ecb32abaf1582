/*
 * Event type carrying the marking document that has just been selected.
 */
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Events
{
    public class SelectedMarkingDocumentEvent : CompositePresentationEvent<IMarkingDocument>
    {
    }
}
