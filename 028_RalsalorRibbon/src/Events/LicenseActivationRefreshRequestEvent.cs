/*
 * Declares an empty event class with no payload type that adds no members to its base.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.Ribbon.Events
{
    public class LicenseActivationRefreshRequestEvent : CompositePresentationEvent
    {
    }
}
