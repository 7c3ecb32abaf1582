/*
 * Shared base for device descriptions. Subclasses pass an id, a model, a user-given name, a
 * connector and an optional code to the constructor, and they can change most properties later.
 * IsOnline stays publicly settable.
 */
namespace Ralsalor.Core.Printing
{
    public abstract class DeviceDetailsBase : IDeviceDetails
    {
        public int DeviceId { get; protected set; }

        public int UniqId { get; protected set; }

        public bool IsOnline { get; set; }

        public string Name { get; protected set; }

        public string ModelName { get; protected set; }

        public int DeviceCode { get; protected set; }

        public IPrinterConnector Connector { get; protected set; }

        public string DataTemplateName { get; protected set; }

        public DeviceOptions Options { get; protected set; }

        public int DotsPerMillimeter { get; protected set; }

        public DeviceCapabilities Capabilities { get; protected set; }

        protected DeviceDetailsBase(int deviceId, string modelName, string userPrinterName, IPrinterConnector connector, int? deviceCode)
        {
            Connector = connector;
            DeviceId = deviceId;
            ModelName = modelName;
            Name = userPrinterName;
            // A null device code is stored as -1, so readers test for -1 rather than null.
            DeviceCode = deviceCode ?? -1;
            // Defaults to no options and one-sided capability. UniqId, DataTemplateName and
            // DotsPerMillimeter stay 0 or null unless a subclass assigns them.
            Options = DeviceOptions.None;
            Capabilities = DeviceCapabilities.OneSide;
        }
    }
}
