/*
 * Prism pub-sub event whose subscribers receive a bool payload.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class LoginStateChangedEvent : CompositePresentationEvent<bool>
    {

    }
}
