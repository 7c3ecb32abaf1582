namespace Ralsalor.Printing.Usb
{
    /// <summary>
    /// One device interface found by IDeviceSearcher. The ids are the hex text of the device path,
    /// e.g. "10ae" and "6002" for \\?\usb#vid_10ae&amp;pid_6002#…
    /// </summary>
    public class DeviceSearchResult
    {
        public DeviceSearchResult(string devicePath, int deviceStatus, string usbVendorId, string usbProductId, string usbDeviceSerial)
        {
            DevicePath = devicePath;
            DeviceStatus = deviceStatus;
            UsbVendorId = usbVendorId;
            UsbProductId = usbProductId;
            UsbDeviceSerial = usbDeviceSerial;
        }

        public string DevicePath { get; }

        /// <summary>
        /// The interface flags: bit 0 (SPINT_ACTIVE) is set while the interface can be opened.
        /// </summary>
        public int DeviceStatus { get; }

        public string UsbVendorId { get; }

        public string UsbProductId { get; }

        public string UsbDeviceSerial { get; }
    }
}
