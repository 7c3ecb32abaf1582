/*
 * Event type whose payload is an OpenCloseSearchArgs instance, built on the
 * CompositePresentationEvent base.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Events;

namespace Ralsalor.NavigatorPane.Events
{
    public class OpenCloseSearchComponentEvent : CompositePresentationEvent<OpenCloseSearchArgs>
    {
        public OpenCloseSearchComponentEvent() : base()
        {
        }
    }
}
