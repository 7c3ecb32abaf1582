/*
 * Lets the user pick a .pbak file through the interaction view model's file dialog, then hands
 * backup or restore of a device to the injected backup manager that claims support for it. Backup
 * picks the manager by the device code alone. Restore first reads and validates the file, then
 * picks by the pair of backup and device codes. While a manager runs, its progress events are
 * forwarded through ProgressChanged, and the handler is removed in a finally block so it is
 * dropped even when the operation throws.
 */
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public class RalsalorBackupService : IRalsalorBackupService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IRalsalorBackupManager[] _ralsalorBackupManagers;
        private readonly IRalsalorBackupReader _ralsalorBackupReader;

        private const string BackupFileFilter = "Ralsalor Backup (*.pbak)|*.pbak";

        public RalsalorBackupService(IInteractionViewModel interactionViewModel, IRalsalorBackupManager[] ralsalorBackupManagers, IRalsalorBackupReader ralsalorBackupReader)
        {
            _interactionViewModel = interactionViewModel;
            _ralsalorBackupManagers = ralsalorBackupManagers;
            _ralsalorBackupReader = ralsalorBackupReader;
            ProgressChanged = null;
        }

        public async Task<IPrinterBackupResponse> BackupAsync(IDeviceViewModel device)
        {
            var notification = new SelectFileNotification
            {
                OpenSaveDialog=true,
                Filter = BackupFileFilter
            };

            _interactionViewModel.ShowFileDialog(notification, x => { });

            // The dialog result is a nullable bool, so both null and false count as a cancel, and
            // no manager is touched.
            if (!notification.Result.HasValue || !notification.Result.Value)
                return new PrinterBackupResponse(Properties.Resources.BackupServiceNoFileSelected);

            // Single throws unless exactly one manager reports support for the device code, so
            // this path has no graceful "unsupported" response like restore has.
            var backupManager = _ralsalorBackupManagers.Single(x => x.IsBackupSupported(device.DeviceCode));
            // The handler is attached before the await and detached in finally, so it cannot pile
            // up on a manager instance that is reused across calls.
            backupManager.ProgressChanged+=OnProgressChanged;

            try
            {
                return await backupManager.BackupAsync(device, notification.FileName);
            }
            finally
            {
                backupManager.ProgressChanged -= OnProgressChanged;
            }
        }

        public async Task<IPrinterBackupResponse> RestoreAsync(IDeviceViewModel device)
        {
            var notification = new SelectFileNotification
            {
                Filter = BackupFileFilter
            };

            _interactionViewModel.ShowFileDialog(notification, x => { });

            if (!notification.Result.HasValue || !notification.Result.Value)
                return new PrinterBackupResponse(Properties.Resources.BackupServiceNoFileSelected);

            var backup = _ralsalorBackupReader.Read(notification.FileName);

            if (!backup.IsValid)
                return new PrinterBackupResponse(Properties.Resources.BackupServiceInvalidBackupFile);

            // SingleOrDefault yields null when no manager accepts this pair of codes, which is
            // handled below, but it still throws when two managers accept it.
            var restoreManager = _ralsalorBackupManagers.SingleOrDefault(x => x.IsRestoreSupported(backup.DeviceCode, device.DeviceCode));

            if (restoreManager is null)
                return new PrinterBackupResponse(Properties.Resources.BackupServiceNoSupportedRestoreService);

            restoreManager.ProgressChanged += OnProgressChanged;

            try
            {
                return await restoreManager.RestoreAsync(device, backup);
            }
            finally
            {
                restoreManager.ProgressChanged -= OnProgressChanged;
            }
        }

        public System.EventHandler<ProgressChangedEventArgs> ProgressChanged { get; set; }

        /// <summary>
        /// Re-raises the event with this service as sender, so listeners never see the concrete
        /// manager.
        /// </summary>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressChanged?.Invoke(this, e);
        }
    }
}
