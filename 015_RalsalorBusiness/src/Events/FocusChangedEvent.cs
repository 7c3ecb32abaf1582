/*
 * Event type carrying the grid component view model that has gained focus.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Events
{
    public class FocusChangedEvent : CompositePresentationEvent<IGridComponentViewModel>
    {
    }
}
