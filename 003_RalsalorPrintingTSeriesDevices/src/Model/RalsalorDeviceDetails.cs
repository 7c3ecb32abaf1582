/*
 * Describes one connected printer on top of the shared device base: the constructor marks it
 * online, fixes the resolution at 12 dots per millimetre, keeps the memory-space snapshot it is
 * given, and derives the unique id from the device path.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printers.TSeries.Responses;

namespace Ralsalor.Printing.TSeriesDevices.Model
{
    public abstract class RalsalorDeviceDetails : DeviceDetailsBase, IRalsalorDeviceDetails
    {
        private readonly MemorySpaceInformation memorySpace;
        private int romVersion;
        private readonly string devicePath;

        protected RalsalorDeviceDetails(string devicePath, int deviceId, string modelName, string userPrinterName, IPrinterConnector connector, int? deviceCode, MemorySpaceInformation memorySpace)
            : base(deviceId, modelName, userPrinterName, connector, deviceCode)
        {
            IsOnline = true;
            this.devicePath = devicePath;
            // Reads DevicePath, which returns the field assigned on the line above, so these two
            // lines must stay in this order; string hash codes are not guaranteed to be the same
            // across process runs.
            UniqId = CreateUniqueId(DevicePath);
            DotsPerMillimeter = 12;
            this.memorySpace = memorySpace;
        }
        public MemorySpaceInformation MemorySpace { get { return memorySpace; } }
        public int RomVersion
        {
            get { return romVersion; }
            protected set
            {
                romVersion = value;
            }
        }
        public string DevicePath { get { return devicePath; } }
        public static int CreateUniqueId(string devicePath)
        {
            return devicePath.GetHashCode();
        }
    }
}
