/*
 * Declares an event whose payload is an IPageChangeRequiredUserAction; it adds no members.
 */
using Ralsalor.Core.Events;
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.Events
{
    public class PageChangeRequiredEvent : CompositePresentationEvent<IPageChangeRequiredUserAction> { }
}
