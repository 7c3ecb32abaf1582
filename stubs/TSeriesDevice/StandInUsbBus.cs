// Stand-in for the USB side of Windows (kernel32 device files and the SetupAPI device list) with
// stand-in printers plugged in (T-series here, Mk in stubs/MkDevice): implements
// INativeFileAccessWrapper and IDeviceSearcher of Ralsalor.Printing.Usb, so the USB connectors and
// device managers run here unchanged.
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Enums;
using Ralsalor.Printing.Usb;

namespace TSeriesDevice
{
    /// <summary>
    /// A stand-in printer that can be plugged into the stand-in USB bus.
    /// </summary>
    public interface IStandInUsbPrinter
    {
        string VendorId { get; }
        string ProductId { get; }
        string Serial { get; }
        string DevicePath { get; }
        string PrintQueueName { get; }
        void Write(byte[] data);
        int Read(byte[] buffer, int count);
    }

    public class StandInUsbBus : INativeFileAccessWrapper, IDeviceSearcher
    {
        private readonly object _locker = new object();
        private readonly List<IStandInUsbPrinter> _printers = new List<IStandInUsbPrinter>();
        private readonly Dictionary<IntPtr, IStandInUsbPrinter> _openFiles = new Dictionary<IntPtr, IStandInUsbPrinter>();
        private int _nextHandle = 0x100;

        public void Plug(IStandInUsbPrinter printer)
        {
            lock (_locker)
            {
                _printers.Add(printer);
            }
        }

        /// <summary>
        /// Files open on the printer fail from now on, as on a real unplug.
        /// </summary>
        public void Unplug(IStandInUsbPrinter printer)
        {
            lock (_locker)
            {
                _printers.Remove(printer);
                foreach (var handle in _openFiles.Where(x => x.Value == printer).Select(x => x.Key).ToList())
                {
                    _openFiles.Remove(handle);
                }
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

        public int ReadFileOverlapped(IntPtr handle, byte[] buffer, int count, int timeout)
        {
            return ReadFile(handle, buffer, count);
        }

        /// <summary>
        /// The stand-in printers are USB printer-class devices; no laser engravers are plugged in.
        /// </summary>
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

        private IStandInUsbPrinter Find(IntPtr handle)
        {
            lock (_locker)
            {
                return _openFiles.TryGetValue(handle, out var printer) ? printer : null;
            }
        }
    }
}
