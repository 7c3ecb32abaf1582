/*
 * Device details that also expose the device path and port and accept device options through
 * SetDeviceOptions.
 */
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public interface IMkDeviceDetails : IDeviceDetails
    {
        string DevicePath { get; }

        int DevicePort { get; }

        void SetDeviceOptions(DeviceOptions options);
    }
}
