/*
 * Declares an event type whose only payload is a bool and which adds no members.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.DataImport.Events
{
    public class ValidationDoneEvent : CompositePresentationEvent<bool>
    {
    }
}
