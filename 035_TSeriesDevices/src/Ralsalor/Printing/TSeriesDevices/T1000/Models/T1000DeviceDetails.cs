using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Models
{
    /// <summary>
    /// A T800 or T1000 found on USB; its device code is the one the printer reported to the
    /// connector.
    /// </summary>
    public class T1000DeviceDetails : RalsalorDeviceDetails
    {
        public T1000DeviceDetails(string devicePath, int deviceId, string modelName, string userPrinterName, IT1000PrinterConnector connector, MemorySpaceInformation memorySpace)
            : base(devicePath, deviceId, modelName, userPrinterName, connector, connector.DeviceCode, memorySpace)
        {
        }
    }
}
