/*
 * Event type with no payload, signalling that the splash screen should close.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.Business.Events
{
    public class CloseSplashScreenEvent : CompositePresentationEvent
    {
    }
}
