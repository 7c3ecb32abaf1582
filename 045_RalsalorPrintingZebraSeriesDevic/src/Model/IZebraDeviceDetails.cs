using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    /// <summary>
    /// Represents zebra printer device details.
    /// </summary>
    public interface IZebraDeviceDetails : IDeviceDetails
    {
        /// <summary>
        /// Gets the device path.
        /// </summary>
        string DevicePath { get; }

        /// <summary>
        /// Gets the port of device.
        /// </summary>
        int DevicePort { get; }
    }
}
