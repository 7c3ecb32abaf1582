/*
 * Finds USB devices through SetupAPI and names them from the registry and the local print server.
 * SearchDevices walks the present interfaces of one device interface class. It turns each
 * interface's native detail record into a device path and keeps only paths that parse as USB
 * vendor, product and serial. RefreshAvailablePrintQueues builds the port-to-queue map that
 * GetPrintQueueNameFor reads, so it must run first or every lookup returns null.
 * GetEngraverNameFor reads the USB enumerator's registry entry directly and shares no state with
 * the other methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Ralsalor.Core.Enums;

namespace Ralsalor.Printing.Usb
{
    /// <summary>
    /// IDeviceSearcher over SetupAPI: lists the present device interfaces of the USB printer class
    /// (Marking) or of plain USB devices (Laser). Print queues are matched through the "Port Name"
    /// the USB print monitor stores for each printer interface; device names come from the USB
    /// enumerator's registry entries.
    /// </summary>
    public class DeviceSearcher : IDeviceSearcher
    {
        /// <summary>
        /// Flags for SetupDiGetClassDevs, combined below: list only devices present now, and treat
        /// the class GUID as a device interface class rather than a setup class.
        /// </summary>
        private const int DigcfPresent = 0x02;
        private const int DigcfDeviceInterface = 0x10;
        private const string UsbPrintInterface = "{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
        private const string UsbDeviceInterface = "{a5dcbf10-6530-11d2-901f-00c04fb951ed}";

        private static readonly Regex UsbPathRegex = new Regex(@"^\\\\\?\\usb#vid_([0-9a-f]{4})&pid_([0-9a-f]{4})[^#]*#([^#]*)#", RegexOptions.IgnoreCase);

        /// <summary>
        /// Maps port name to queue full name, comparing port names case-insensitively. It starts
        /// empty, so GetPrintQueueNameFor finds nothing until RefreshAvailablePrintQueues has run.
        /// </summary>
        private IDictionary<string, string> _printQueuesByPort = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IList<DeviceSearchResult> SearchDevices(DeviceTypes deviceType = DeviceTypes.Marking)
        {
            var result = new List<DeviceSearchResult>();
            // Laser picks the plain USB device interface class; any other device type picks the
            // printer interface class.
            var interfaceClass = new Guid(deviceType == DeviceTypes.Laser ? UsbDeviceInterface : UsbPrintInterface);
            var deviceInfoSet = NativeMethods.SetupDiGetClassDevs(ref interfaceClass, IntPtr.Zero, IntPtr.Zero, DigcfPresent | DigcfDeviceInterface);
            // A failed call returns INVALID_HANDLE_VALUE (-1); both that and zero give an empty
            // list instead of an error.
            if (deviceInfoSet == IntPtr.Zero || deviceInfoSet == new IntPtr(-1))
            {
                return result;
            }

            try
            {
                // One record is reused for every index. CbSize must hold the marshalled size,
                // which differs between 32- and 64-bit processes because of the pointer field.
                var interfaceData = new SpDeviceInterfaceData { CbSize = Marshal.SizeOf(typeof(SpDeviceInterfaceData)) };
                // Enumeration stops at the first index for which the call fails, which normally is
                // one past the last interface.
                for (var index = 0; NativeMethods.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref interfaceClass, index, ref interfaceData); index++)
                {
                    var devicePath = GetDevicePath(deviceInfoSet, ref interfaceData);
                    var match = devicePath == null ? null : UsbPathRegex.Match(devicePath);
                    if (match == null || !match.Success)
                    {
                        continue;
                    }

                    // The interface flags become DeviceStatus, and the three regex groups become
                    // vendor, product and serial.
                    result.Add(new DeviceSearchResult(devicePath, interfaceData.Flags, match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value));
                }
            }
            finally
            {
                // Frees the device information set even when reading a path or matching throws.
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }

            return result;
        }

        public void RefreshAvailablePrintQueues()
        {
            var printQueuesByPort = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var printServer = new LocalPrintServer())
            {
                // Only local queues are listed, and each queue is disposed once its port has been
                // read.
                foreach (var printQueue in printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local }))
                {
                    using (printQueue)
                    {
                        var portName = printQueue.QueuePort?.Name;
                        // Queues without a port are skipped; when several queues share a port, the
                        // first one listed keeps it.
                        if (portName != null && !printQueuesByPort.ContainsKey(portName))
                        {
                            printQueuesByPort.Add(portName, printQueue.FullName);
                        }
                    }
                }
            }

            // The field is replaced only once the new map is complete, so a lookup made during a
            // refresh still sees the previous map.
            _printQueuesByPort = printQueuesByPort;
        }

        public string GetPrintQueueNameFor(string vendorId, string productId, string serial)
        {
            // The interface class GUID appears twice: as the DeviceClasses subkey and at the end
            // of the interface key name. Example: vendor "1234", product "abcd" and serial "S1"
            // open …\##?#USB#VID_1234&PID_abcd#S1#{class}\#\Device Parameters.
            var keyName = string.Format(@"SYSTEM\CurrentControlSet\Control\DeviceClasses\{0}\##?#USB#VID_{1}&PID_{2}#{3}#{0}\#\Device Parameters",
                UsbPrintInterface, vendorId, productId, serial);
            using (var key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                var portName = key?.GetValue("Port Name") as string;
                // Null when the key, its "Port Name" value or a queue on that port is missing.
                return portName != null && _printQueuesByPort.TryGetValue(portName, out var printQueueName) ? printQueueName : null;
            }
        }

        public string GetEngraverNameFor(string vendorId, string productId, string serial)
        {
            var keyName = string.Format(@"SYSTEM\CurrentControlSet\Enum\USB\VID_{0}&PID_{1}\{2}", vendorId, productId, serial);
            using (var key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                // DeviceDesc may be an INF reference ("@oem3.inf,%desc%;Name"): the text after the
                // last ';' is the name.
                var name = key?.GetValue("FriendlyName") as string ?? key?.GetValue("DeviceDesc") as string;
                // Text without ';' comes back whole, because Split then returns a single element.
                // The result is null when neither value exists.
                return name?.Split(';').Last();
            }
        }

        private static string GetDevicePath(IntPtr deviceInfoSet, ref SpDeviceInterfaceData interfaceData)
        {
            // This first call only asks for the buffer size; its false result is expected and
            // ignored.
            NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, IntPtr.Zero, 0, out var requiredSize, IntPtr.Zero);
            if (requiredSize <= 0)
            {
                return null;
            }

            var detail = Marshal.AllocHGlobal(requiredSize);
            try
            {
                // cbSize of SP_DEVICE_INTERFACE_DETAIL_DATA_W: the DWORD and the first character,
                // padded to 8 bytes in 64-bit processes.
                Marshal.WriteInt32(detail, IntPtr.Size == 8 ? 8 : 6);
                if (!NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, detail, requiredSize, out requiredSize, IntPtr.Zero))
                {
                    return null;
                }

                // The path starts after the 4-byte cbSize field and ends at the first null
                // character.
                return Marshal.PtrToStringUni(IntPtr.Add(detail, 4));
            }
            finally
            {
                Marshal.FreeHGlobal(detail);
            }
        }

        /// <summary>
        /// Mirrors SP_DEVICE_INTERFACE_DATA field for field, so the field order must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SpDeviceInterfaceData
        {
            public int CbSize;
            public Guid InterfaceClassGuid;
            public int Flags;
            public IntPtr Reserved;
        }

        private static class NativeMethods
        {
            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, IntPtr enumerator, IntPtr parentWindow, int flags);

            [DllImport("setupapi.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid, int memberIndex,
                ref SpDeviceInterfaceData deviceInterfaceData);

            [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref SpDeviceInterfaceData deviceInterfaceData,
                IntPtr deviceInterfaceDetailData, int deviceInterfaceDetailDataSize, out int requiredSize, IntPtr deviceInfoData);

            [DllImport("setupapi.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);
        }
    }
}
