using System.Collections.ObjectModel;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.PrintersPane.ViewModels
{
    /// <summary>
    /// Printers pane: devices online and devices gone offline with tasks still queued, each with
    /// its print queue.
    /// </summary>
    public interface IPrintersPaneViewModel : IActivablePaneViewModel
    {
        ObservableCollection<DevicePrintQueueViewModel> OnlineDevices { get; }

        ObservableCollection<DevicePrintQueueViewModel> OfflineDevices { get; }
    }
}
