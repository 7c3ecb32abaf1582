using Ralsalor.Core.Printing;

namespace Ralsalor.Printing
{
    /// <summary>
    /// A printer reached over USB through its device path (\\?\usb#vid_…&amp;pid_…#serial#{class}).
    /// </summary>
    public interface IUsbPrinterConnector : IPrinterConnector
    {
        string DevicePath { get; }
    }
}
