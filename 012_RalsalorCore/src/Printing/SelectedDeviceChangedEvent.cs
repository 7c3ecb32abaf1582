using Ralsalor.Core.Events;

namespace Ralsalor.Core.Printing
{
    /// <summary>
    /// The payload handed to subscribers is an IDeviceViewModel.
    /// </summary>
    public class SelectedDeviceChangedEvent : CompositePresentationEvent<IDeviceViewModel> {}
}
