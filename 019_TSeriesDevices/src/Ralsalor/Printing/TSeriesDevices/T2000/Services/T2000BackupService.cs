/*
 * Backs up and restores the memory of a T2000 printer page by page, through a device manager that
 * supports backup and a builder that turns pages into the backup file format. Each operation picks
 * the single manager that supports the device's connector, asks the user for a file and prepares
 * device memory. It then loops over the manager's page count and raises ProgressChanged in percent
 * as pages complete. Backup feeds the pages it reads into the builder and writes the builder's
 * output. Restore reads and validates the file through the builder before it sends the file's
 * pages back to the device. When a step fails, the operation ends with a response that carries a
 * resource message.
 */
namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Ralsalor.Core;
    using Ralsalor.Core.Events;
    using Ralsalor.Core.Interaction;
    using Ralsalor.Core.Models;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Services;
    using Ralsalor.Core.Wrappers;
    using Ralsalor.Printing.TSeriesDevices.Properties;
    using Ralsalor.Printing.TSeriesDevices.Services;
    using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi;

    public class T2000BackupService : IPrinterBackupService
    {
        private readonly IDeviceManager[] deviceManagers;
        private readonly IInteractionViewModel interactionViewModel;
        private readonly IRalsalorPrinterBackupBuilder ralsalorPrinterBackupBuilder;
        private readonly IFileWrapper fileWrapper;

        private const string BackupFilter = "Ralsalor Backup (*.pbak)|*.pbak";
        

        public T2000BackupService(
            IDeviceManager[] deviceManagers,
            IInteractionViewModel interactionViewModel,
            IRalsalorPrinterBackupBuilder ralsalorPrinterBackupBuilder,
            IFileWrapper fileWrapper)
        {
            this.deviceManagers = deviceManagers;
            this.interactionViewModel = interactionViewModel;
            this.ralsalorPrinterBackupBuilder = ralsalorPrinterBackupBuilder;
            this.fileWrapper = fileWrapper;

            this.ProgressChanged = null;
        }

        public EventHandler<ProgressChangedEventArgs> ProgressChanged { get; set; }
        
        public bool IsSupported(IDeviceViewModel device)
        {
            // Backup and Restore cast the connector to IT2000PrinterConnector, and that cast
            // throws for any other connector type.
            return device.DeviceId == PrintersCodes.T2000;
        }

        public async Task<IPrinterBackupResponse> Backup(IDeviceViewModel device)
        {
            // Single throws when no manager supports the connector, or when more than one does, so
            // exactly one must match.
            var deviceManager = this.deviceManagers.Single(manager => manager.IsSupported(device.Connector));

            // A manager without backup support ends the operation before any dialog is shown.
            if (!(deviceManager is IBackupDeviceManager ralsalorDeviceManager))
            {
                return new PrinterBackupResponse(Resources.BackupServiceNoSupportedManager);
            }

            var connector = (IT2000PrinterConnector)device.Connector;

            var saveFileNotification = new SelectFileNotification
            {
                OpenSaveDialog = true,
                Filter = BackupFilter,
            };
            // The callback does nothing. The chosen file is read from the notification afterwards,
            // and a null or false Result counts as no selection.
            this.interactionViewModel.ShowFileDialog(saveFileNotification, n => { });
            if (!saveFileNotification.Result.HasValue || !saveFileNotification.Result.Value)
            {
                return new PrinterBackupResponse(Resources.BackupServiceNoFileSelected);
            }

            // Memory is prepared only after a target file has been chosen, so cancelling the
            // dialog leaves the device untouched.
            var result = await ralsalorDeviceManager.PrepareMemory(connector, true);
            if (!result)
            {
                return new PrinterBackupResponse(Resources.BackupServicePreparationError);
            }

            var pages = ralsalorDeviceManager.PagesCount;
            // Each accepted page adds an equal share of 100 percent. With 4 pages the reports are
            // 25, 50, 75 and 100.
            var progressStep = 100.0 / pages;
            double status = 0;

            // Initialize clears any pages left in the builder, so pages from an earlier run never
            // end up in this file.
            this.ralsalorPrinterBackupBuilder.Initialize(connector.DeviceCode, pages, connector.BackupPageSize, connector.BackupFormatVersion);

            for (var pageNumber = 0; pageNumber < pages; pageNumber++)
            {
                var result2 = await ralsalorDeviceManager.BackupPage(connector, pageNumber);
                if (!result2.Success)
                {
                    return new PrinterBackupResponse(Resources.BackupServiceConnectionError);
                }

                if (result2.Data != null && result2.Data.Length != 0)
                {
                    this.ralsalorPrinterBackupBuilder.AddPage(result2.Data);
                    status += progressStep;
                    this.OnProgressChanged(status);
                }
                else
                {
                    // A successful reply with no data is not counted. The index is stepped back so
                    // that the loop's increment requests the same page again.
                    --pageNumber;
                }
            }

            // Build computes the checksum over every page added and puts the file header in front
            // of them.
            var outputBytes = this.ralsalorPrinterBackupBuilder.Build();

            // Any exception thrown by the write becomes a file access error response.
            try
            {
                this.fileWrapper.WriteAllBytes(saveFileNotification.FileName, outputBytes);
            }
            catch (Exception)
            {
                return new PrinterBackupResponse(Resources.BackupServiceFileAccesError);
            }

            return new PrinterBackupResponse();
        }

        /// <summary>
        /// Unlike Backup, the file is read and validated before device memory is prepared, so a
        /// file that fails validation never reaches the device.
        /// </summary>
        public async Task<IPrinterBackupResponse> Restore(IDeviceViewModel device)
        {
            var deviceManager = this.deviceManagers.Single(manager => manager.IsSupported(device.Connector));

            if (!(deviceManager is IBackupDeviceManager ralsalorDeviceManager))
            {
                return new PrinterBackupResponse(Resources.BackupServiceNoSupportedManager);
            }

            var connector = (IT2000PrinterConnector)device.Connector;

            var selectFileNotification = new SelectFileNotification{Filter = BackupFilter};
            this.interactionViewModel.ShowFileDialog(selectFileNotification, n => { });
            if (!selectFileNotification.Result.HasValue || !selectFileNotification.Result.Value)
            {
                return new PrinterBackupResponse(Resources.BackupServiceNoFileSelected);
            }
            
            var pages = ralsalorDeviceManager.PagesCount;

           // Initialize must run before Validate. It clears the builder and sets the device code,
           // page count, page size and version that the file is checked against, and Validate then
           // loads the file's pages into the builder.
           this.ralsalorPrinterBackupBuilder.Initialize(connector.DeviceCode, pages, connector.BackupPageSize, connector.BackupFormatVersion);

            byte[] fileBytes;

            try
            {
                fileBytes = this.fileWrapper.ReadAllBytes(selectFileNotification.FileName);
            }
            catch (Exception)
            {
                return new PrinterBackupResponse(Resources.BackupServiceFileAccesError);
            }

            if (!this.ralsalorPrinterBackupBuilder.Validate(fileBytes))
            {
                return new PrinterBackupResponse(Resources.BackupServiceInvalidBackupFile);
            }

            var result = await ralsalorDeviceManager.PrepareMemory(device.Connector, true);
            if (!result)
            {
                return new PrinterBackupResponse(Resources.BackupServicePreparationError);
            }

            var progressStep = 100.0 / pages;
            double status = 0;

            for (var pageNumber = 0; pageNumber < pages; pageNumber++)
            {
                // GetPage slices page data out of the validated file at fixed offsets that come
                // from the manager's page count and the connector's page size.
                var page = this.ralsalorPrinterBackupBuilder.GetPage(pageNumber);
                var result2 = await ralsalorDeviceManager.RestorePage(device.Connector, pageNumber, page);

                if (!result2.Success)
                {
                    return new PrinterBackupResponse(Resources.BackupServiceConnectionError);
                }

                // As in Backup, an empty reply repeats the same page, and progress advances only
                // on replies that carry data.
                if (result2.Data == null || result2.Data.Length == 0)
                {
                    --pageNumber;
                }
                else
                {
                    status += progressStep;
                    this.OnProgressChanged(status);
                }
            }
            
            return new PrinterBackupResponse();
        }

        private void OnProgressChanged(double percent)
        {
            // When no handler is attached, the event is skipped.
            this.ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percent));
        }
    }
} 
