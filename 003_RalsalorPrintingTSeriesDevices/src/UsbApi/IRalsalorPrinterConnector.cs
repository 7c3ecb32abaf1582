namespace Ralsalor.Printing.TSeriesDevices.UsbApi
{
    /// <summary>
    /// A T-series printer on USB; the interface name is the device path it is reached at.
    /// </summary>
    public interface IRalsalorPrinterConnector : IUsbPrinterConnector
    {
        void SetInterfaceName(string interfaceName);
    }
}
