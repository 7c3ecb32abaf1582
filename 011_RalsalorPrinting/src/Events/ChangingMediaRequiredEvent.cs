/*
 * Declares an event whose payload is an IChangingMediaRequiredUserAction; it adds no members.
 */
using Ralsalor.Core.Events;
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.Events
{
    public class ChangingMediaRequiredEvent : CompositePresentationEvent<IChangingMediaRequiredUserAction> { }
}
