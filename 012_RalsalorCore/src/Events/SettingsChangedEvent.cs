/*
 * Generic pub-sub event whose payload type is chosen by the subscriber.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class SettingsChangedEvent<T> : CompositePresentationEvent<T>
    {
    }
}
