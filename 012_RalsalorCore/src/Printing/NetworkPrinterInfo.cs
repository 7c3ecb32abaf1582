/*
 * Network printer description that Json.NET rebuilds through the marked constructor from name and
 * devicePath. CanDisable is fixed at true, and IsDisabled is filled afterwards through its setter.
 */
using Newtonsoft.Json;

namespace Ralsalor.Core.Printing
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

        public bool CanDisable => true;

        public bool IsDisabled { get; set; }
    }
}
