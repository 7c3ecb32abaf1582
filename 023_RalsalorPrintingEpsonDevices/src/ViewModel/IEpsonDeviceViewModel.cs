using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    /// <summary>
    /// An Epson printer found among the print queues.
    /// </summary>
    public interface IEpsonDeviceViewModel : ISpoolerDeviceViewModel
    {
    }
}
