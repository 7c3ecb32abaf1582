/*
 * Event type with a bool payload, built on the CompositePresentationEvent base.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.NavigatorPane.Events
{
    public class AdvancedEditorSequenceUpdatedEvent : CompositePresentationEvent<bool>
    {
        public AdvancedEditorSequenceUpdatedEvent() : base()
        {
        }
    }
}
