using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Models
{
    /// <summary>
    /// A found T2000: the device code and ROM version come from the system information its
    /// connector has read.
    /// </summary>
    public class T2000DeviceDetails : RalsalorDeviceDetails
    {
        public T2000DeviceDetails(string devicePath, int deviceId, string modelName, string userPrinterName, IT2000PrinterConnector connector, MemorySpaceInformation memorySpace)
            : base(devicePath, deviceId, modelName, userPrinterName, connector, connector.DeviceCode, memorySpace)
        {
            RomVersion = connector.RomVersion;
        }
    }
}
