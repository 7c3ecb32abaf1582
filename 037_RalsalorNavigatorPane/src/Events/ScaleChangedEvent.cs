/*
 * Event type with an int payload on the CompositePresentationEvent base.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.NavigatorPane.Events
{
    public class ScaleChangedEvent : CompositePresentationEvent<int>
    {
        public ScaleChangedEvent() : base()
        {
        }
    }
}
