/*
 * USB printer entry; unlike a network printer, whether it can be disabled is fixed at
 * construction, and Newtonsoft.Json passes name, devicePath and canDisable to the constructor.
 */
using Newtonsoft.Json;

namespace Ralsalor.Database.Core.Printing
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
