/*
 * Describes a Falcon device to the printing layer, registering it under the Falcon printer code
 * with zero as the last base argument. Its identifier is a hash of the device path. From
 * construction it is marked online, uses 12 dots per millimetre and names the Falcon print dialog
 * template.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.EngravingDevices.Model
{
    public class FalconDeviceDetails : DeviceDetailsBase, IDeviceDetails
    {
        private readonly string m_DevicePath;
        private readonly string m_HardwareId;

        /// <summary>
        /// Uses the user printer name as the device path and passes an empty hardware id.
        /// </summary>
        public FalconDeviceDetails(string modelName, string userPrinterName, IPrinterConnector connector)
            : this(userPrinterName, "", modelName, userPrinterName, connector)
        {
        }

        public FalconDeviceDetails(string devicePath, string hardwareId, string modelName, string userPrinterName, IPrinterConnector connector)
            : base(PrintersCodes.Falcon, modelName, userPrinterName, connector, 0)
        {
            m_DevicePath = devicePath;
            m_HardwareId = hardwareId;
            UniqId = CreateUniqueId(devicePath);
            IsOnline = true;
            DataTemplateName = TemplateNames.FalconPrintDialogPrinterSettings;
            DotsPerMillimeter = 12;
        }

        public static int CreateUniqueId(string devicePath)
        {
            // Equal paths give equal ids within a run; a null path throws here.
            return devicePath.GetHashCode();
        }

        public string DevicePath
        {
            get { return m_DevicePath; }
        }

        public string DeviceIdKey
        {
            get { return m_HardwareId; }
        }
    }
}
