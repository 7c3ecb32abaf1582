/*
 * Pub-sub event whose payload is a LockGuiArgs.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class LockDialogEvent : CompositePresentationEvent<LockGuiArgs>
    {
    }
}
