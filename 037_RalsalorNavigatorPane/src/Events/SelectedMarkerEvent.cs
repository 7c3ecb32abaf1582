/*
 * Event type whose payload is an IMarkerViewModel; it adds nothing to its base event class.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.Events
{
    public class SelectedMarkerEvent : CompositePresentationEvent<IMarkerViewModel>
    {
        public SelectedMarkerEvent() 
        {

        }
    }
}
