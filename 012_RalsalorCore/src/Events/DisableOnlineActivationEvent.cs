/*
 * Defines a Prism event-aggregator event whose subscribers receive a bool payload.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class DisableOnlineActivationEvent : CompositePresentationEvent<bool>
    {
        public DisableOnlineActivationEvent() { }
    }    
}
