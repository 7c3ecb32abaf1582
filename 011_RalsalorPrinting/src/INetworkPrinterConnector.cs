using Ralsalor.Core.Printing;

namespace Ralsalor.Printing
{
    /// <summary>
    /// A printer reached over TCP at DevicePath (a host name or IP address) and DevicePort.
    /// </summary>
    public interface INetworkPrinterConnector : IPrinterConnector
    {
        string DevicePath { get; }

        int DevicePort { get; }
    }
}
