/*
 * Thin subclasses of Prism's PubSubEvent, with and without a payload; every event type here
 * derives from one of them.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class CompositePresentationEvent<T> : PubSubEvent<T>
    {
    }

    public class CompositePresentationEvent : PubSubEvent
    {
    }
}
