using Microsoft.Win32;

namespace Ralsalor.Printing.Usb.Extensions
{
    public static class DeviceSearcherExtensions
    {
        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE, as text; defaultValue when the key or the value
        /// is missing.
        /// </summary>
        public static string GetRegistryValue(this IDeviceSearcher deviceSearcher, string location, string name, string defaultValue)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(location))
            {
                return key?.GetValue(name)?.ToString() ?? defaultValue;
            }
        }
    }
}
