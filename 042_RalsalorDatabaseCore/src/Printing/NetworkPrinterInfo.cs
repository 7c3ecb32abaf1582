/*
 * Printer entry for network printers, rebuilt by Newtonsoft.Json through its constructor because
 * Name and DevicePath have no setters.
 */
using Newtonsoft.Json;

namespace Ralsalor.Database.Core.Printing
{
    public class NetworkPrinterInfo : IPrinterInfo
    {
        [JsonConstructor]
        public NetworkPrinterInfo(string name, string devicePath)
        {
            Name = name;
            DevicePath = devicePath;
        }

        public string Name { get; }
        public string DevicePath { get; }

        /// <summary>
        /// Always true for network printers.
        /// </summary>
        public bool CanDisable => true;
        public bool IsDisabled { get; set; }
    }
}
