/*
 * Event type with a bool payload on the CompositePresentationEvent base.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.NavigatorPane.Events
{
    public class AutoSizeUpdatedEvent : CompositePresentationEvent<bool>
    {
        public AutoSizeUpdatedEvent() : base()
        {
        }
    }
}
