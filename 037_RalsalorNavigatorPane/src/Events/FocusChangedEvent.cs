/*
 * A Prism composite presentation event whose payload is a grid component view model.
 */
using Microsoft.Practices.Prism.Events;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Events
{
    public class FocusChangedEvent : CompositePresentationEvent<IGridComponentViewModel>
    {
    }
}
