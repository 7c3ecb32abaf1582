/*
 * Contract that checks backup and restore support by device code and runs both operations
 * asynchronously, reporting progress through a handler.
 */
using System;
using System.Threading.Tasks;
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IRalsalorBackupManager
    {
        /// <summary>
        /// This is a settable delegate property, not an event, so any caller can replace or clear
        /// the handler outright.
        /// </summary>
        EventHandler<ProgressChangedEventArgs> ProgressChanged { get; set; }

        bool IsBackupSupported(int deviceCode);

        /// <summary>
        /// Restore support depends on both the backup's source device code and the target device
        /// code.
        /// </summary>
        bool IsRestoreSupported(int sourceDeviceCode, int targetDeviceCode);

        Task<IPrinterBackupResponse> BackupAsync(
            IDeviceViewModel device, string fileName);

        Task<IPrinterBackupResponse> RestoreAsync(
            IDeviceViewModel device, IRalsalorBackup ralsalorBackup);
    }
}
