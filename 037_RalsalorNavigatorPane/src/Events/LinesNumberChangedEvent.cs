/*
 * Event type with an int payload on the CompositePresentationEvent base.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.NavigatorPane.Events
{
    public class LinesNumberChangedEvent : CompositePresentationEvent<int>
    {
        public LinesNumberChangedEvent() : base()
        {
        }
    }
}
