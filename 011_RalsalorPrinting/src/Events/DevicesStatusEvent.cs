using Ralsalor.Core.Events;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.Events
{
    /// <summary>
    /// Show if the printer devices model is updated.
    /// </summary>
    public class DevicesStatusEvent : CompositePresentationEvent<DevicesModel>
    {

    }
}
