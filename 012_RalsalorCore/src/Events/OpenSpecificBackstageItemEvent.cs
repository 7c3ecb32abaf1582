/*
 * Prism pub-sub event whose subscribers receive an int payload.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class OpenSpecificBackstageItemEvent : CompositePresentationEvent<int>
    {
    }
}
