/*
 * Prism pub-sub event with no payload; subscribers are only notified.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class AssignCompanyEvent : CompositePresentationEvent
    {
    }
}
