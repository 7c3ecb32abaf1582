/*
 * Extends the USB and Ralsalor printer connector contracts for T2000 devices with four readable
 * and writable integers: ROM version, device code, backup page size and backup format version.
 */
using System;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.TSeriesDevices.UsbApi;

namespace Ralsalor.Printing.TSeriesDevices.T2000.UsbApi
{
    public interface IT2000PrinterConnector : IUsbPrinterConnector, IRalsalorPrinterConnector, IDisposable
    {
        #region Properties

        int RomVersion { get; set; }

        int DeviceCode { get; set; }

        int BackupPageSize { get; set; }

        int BackupFormatVersion { get; set; }

        #endregion
    }
}
