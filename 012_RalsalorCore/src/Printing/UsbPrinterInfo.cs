/*
 * USB printer description whose name, device path and CanDisable are fixed at construction.
 * Json.NET fills all three through the marked constructor by parameter name, while IsDisabled
 * stays settable.
 */
using Newtonsoft.Json;

namespace Ralsalor.Core.Printing
{
    public class UsbPrinterInfo : IPrinterInfo
    {
        [JsonConstructor]
        public UsbPrinterInfo(string name, string devicePath, bool canDisable)
        {
            Name = name;
            DevicePath = devicePath;
            CanDisable = canDisable;
        }

        public string Name { get; }

        public string DevicePath { get; }

        public bool CanDisable { get; }

        public bool IsDisabled { get; set; }
    }
}
