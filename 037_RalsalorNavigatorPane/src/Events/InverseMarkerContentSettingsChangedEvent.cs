/*
 * Event type whose payload is an InverseMarkerContentEventArgs instance, built on the
 * CompositePresentationEvent base with no extra members.
 */
using Ralsalor.Core.Events;
using Ralsalor.NavigatorPane.Command.Args;

namespace Ralsalor.NavigatorPane.Events
{
    public class InverseMarkerContentSettingsChangedEvent: CompositePresentationEvent<InverseMarkerContentEventArgs>
    {
        public InverseMarkerContentSettingsChangedEvent(): base()
        {
        }
    }
}
