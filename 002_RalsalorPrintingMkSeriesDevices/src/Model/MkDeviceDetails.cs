using System.Globalization;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    /// <summary>
    /// An MK printer found on the network (path = host, port) or on USB (path = device path, port
    /// -1); the double-head model can print both sides.
    /// </summary>
    public class MkDeviceDetails : DeviceDetailsBase, IMkDeviceDetails
    {
        public MkDeviceDetails(string devicePath, int devicePort, string modelName, string userPrinterName, int deviceId, IPrinterConnector connector, int dotsPerMillimeter)
            : base(deviceId, modelName, userPrinterName, connector, null)
        {
            DevicePath = devicePath;
            DevicePort = devicePort;
            DotsPerMillimeter = dotsPerMillimeter;
            IsOnline = true;
            Capabilities = deviceId == Core.PrintersCodes.Mk10Dh ? DeviceCapabilities.BothSides : DeviceCapabilities.OneSide;
            // The same path and port give the same id, so a printer found again replaces itself.
            UniqId = CreateUniqueId(devicePath, devicePort);
            DataTemplateName = Resources.TemplateNameDeviceListView;
        }

        public string DevicePath { get; }

        public int DevicePort { get; }

        public void SetDeviceOptions(DeviceOptions options)
        {
            Options = options;
        }

        public static int CreateUniqueId(string devicePath, int devicePort)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", devicePath, devicePort).GetHashCode();
        }
    }
}
