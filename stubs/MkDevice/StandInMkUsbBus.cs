// Stand-in for the USB side of Windows (kernel32 device files and the SetupAPI device list) with
// stand-in MK printers plugged in: implements INativeFileAccessWrapper and IDeviceSearcher of
// Ralsalor.Printing.Usb, so the USB connectors and device managers run here unchanged.
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Enums;
using Ralsalor.Printing.Usb;

namespace MkDevice
{
    public class StandInMkUsbBus : INativeFileAccessWrapper, IDeviceSearcher
    {
        private readonly object _locker = new object();
        private readonly List<StandInMkPrinter> _printers = new List<StandInMkPrinter>();
        private readonly Dictionary<IntPtr, StandInMkPrinter> _openFiles = new Dictionary<IntPtr, StandInMkPrinter>();
        private int _nextHandle = 0x100;

        public void Plug(StandInMkPrinter printer)
        {
            lock (_locker)
            {
                _printers.Add(printer);
            }
        }

        public IntPtr CreateFile(string devicePath, bool overlapped)
        {
            lock (_locker)
            {
                var printer = _printers.FirstOrDefault(x => string.Equals(x.DevicePath, devicePath, StringComparison.OrdinalIgnoreCase));
                if (printer == null)
                {
                    return new IntPtr(-1);
                }

                var handle = new IntPtr(_nextHandle++);
                _openFiles.Add(handle, printer);
                return handle;
            }
        }

        public void CloseHandle(IntPtr handle)
        {
            lock (_locker)
            {
                _openFiles.Remove(handle);
            }
        }

        public int WriteFile(IntPtr handle, byte[] buffer, int offset, int count)
        {
            var printer = Find(handle);
            if (printer == null)
            {
                return -1;
            }

            var data = new byte[count];
            Array.Copy(buffer, offset, data, 0, count);
            printer.Write(data);
            return count;
        }

        public int ReadFile(IntPtr handle, byte[] buffer, int count)
        {
            return Find(handle)?.Read(buffer, count) ?? -1;
        }

        /// <summary>
        /// The stand-in answers at once, so there is no waiting: nothing to read gives 0.
        /// </summary>
        public int ReadFileOverlapped(IntPtr handle, byte[] buffer, int count, int timeout)
        {
            return ReadFile(handle, buffer, count);
        }

        public IList<DeviceSearchResult> SearchDevices(DeviceTypes deviceType = DeviceTypes.Marking)
        {
            lock (_locker)
            {
                if (deviceType != DeviceTypes.Marking)
                {
                    return new List<DeviceSearchResult>();
                }

                // Status 1: the interface is active (SPINT_ACTIVE).
                return _printers.Select(x => new DeviceSearchResult(x.DevicePath, 1, x.VendorId, x.ProductId, x.Serial)).ToList();
            }
        }

        public void RefreshAvailablePrintQueues()
        {
        }

        public string GetPrintQueueNameFor(string vendorId, string productId, string serial)
        {
            lock (_locker)
            {
                return _printers.FirstOrDefault(x => x.VendorId == vendorId && x.ProductId == productId && x.Serial == serial)?.PrintQueueName;
            }
        }

        public string GetEngraverNameFor(string vendorId, string productId, string serial)
        {
            return null;
        }

        private StandInMkPrinter Find(IntPtr handle)
        {
            lock (_locker)
            {
                return _openFiles.TryGetValue(handle, out var printer) ? printer : null;
            }
        }
    }
}
