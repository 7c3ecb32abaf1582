/*
 * Declares an event whose payload is a plain int; it adds no members.
 */
using Ralsalor.Core.Events;
using System.Printing;

namespace Ralsalor.Printing.Events
{
    public class DeviceInvalidatedEvent : CompositePresentationEvent<int> { }
}
