using System.Collections.Generic;
using Ralsalor.Core.Enums;

namespace Ralsalor.Printing.Usb
{
    /// <summary>
    /// Lists the USB devices present on this machine and the names Windows gives them.
    /// </summary>
    public interface IDeviceSearcher
    {
        /// <summary>
        /// Marking lists the USB printer-class devices, Laser the plain USB devices (engravers).
        /// </summary>
        IList<DeviceSearchResult> SearchDevices(DeviceTypes deviceType = DeviceTypes.Marking);

        /// <summary>
        /// Reloads the print queues that GetPrintQueueNameFor looks up.
        /// </summary>
        void RefreshAvailablePrintQueues();

        /// <summary>
        /// The print queue attached to the USB printer, or null when it has none.
        /// </summary>
        string GetPrintQueueNameFor(string vendorId, string productId, string serial);

        /// <summary>
        /// The name Windows shows for the USB device, or null when it is unknown.
        /// </summary>
        string GetEngraverNameFor(string vendorId, string productId, string serial);
    }
}
