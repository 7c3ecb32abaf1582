/*
 * Event type carrying the navigator view model once it has been created.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.Views;

namespace Ralsalor.Business.Events
{
    public class NavigatorViewModelCreatedEvent : CompositePresentationEvent<INavigatorViewModelCore>
    {
    }
}
