using Ralsalor.Printing.TSeriesDevices.UsbApi;

namespace Ralsalor.Printing.TSeriesDevices.T1000.UsbApi
{
    /// <summary>
    /// Adds the device code and backup layout values on top of the shared connector contract.
    /// </summary>
    public interface IT1000PrinterConnector : IRalsalorPrinterConnector
    {
        /// <summary>
        ///     Device code identifier.
        /// </summary>
        int DeviceCode { get; set; }

        /// <summary>
        ///     Backup page size.
        /// </summary>
        int BackupPageSize { get; set; }

        /// <summary>
        ///     Backup format version
        /// </summary>
        int BackupFormatVersion { get; set; }
    }
}
