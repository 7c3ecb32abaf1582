/*
 * Copies a T2000 printer's file storage to a local file and writes such a backup back to the
 * printer, one page at a time, over the device connector. Both directions first request the file
 * storage management information and stop with a preparation error if that fails. They then walk
 * all 2112 pages in order and raise ProgressChanged after each page. Backup feeds each page into
 * the one matching backup builder and writes the built bytes through the file wrapper. Restore
 * sends each entry of the backup's Data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printers.T2000.Responses;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printing.TSeriesDevices.Properties;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    public class T2000BackupManager : IRalsalorBackupManager
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IRalsalorBackupBuilder[] _ralsalorBackupBuilders;
        private readonly IFileWrapper _fileWrapper;
        /// <summary>
        /// Plain delegate behind ProgressChanged rather than an event, so assigning the property
        /// replaces any earlier handler, and null means progress is not reported.
        /// </summary>
        private EventHandler<ProgressChangedEventArgs> _progressChanged;

        /// <summary>
        /// Number of pages both loops walk; backup also passes it to the builder's Initialize, and
        /// restore reads Data[0] through Data[2111], so a backup must hold at least that many
        /// pages.
        /// </summary>
        private const int PageCount = 2112;

        public T2000BackupManager(IPrinterNativeCommandsService printerNativeCommandsService, IRalsalorBackupBuilder[] ralsalorBackupBuilders, IFileWrapper fileWrapper)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
            _ralsalorBackupBuilders = ralsalorBackupBuilders;
            _fileWrapper = fileWrapper;
        }

        public EventHandler<ProgressChangedEventArgs> ProgressChanged
        {
            get => _progressChanged;
            set => _progressChanged = value;
        }

        public bool IsBackupSupported(int deviceCode)
        {
            return deviceCode == DeviceCode.T2000;
        }

        /// <summary>
        /// Restore is allowed only when both the backup's source device and the target device are
        /// T2000.
        /// </summary>
        public bool IsRestoreSupported(int sourceDeviceCode, int targetDeviceCode)
        {
            return sourceDeviceCode == DeviceCode.T2000 && targetDeviceCode == DeviceCode.T2000;
        }

        public async Task<IPrinterBackupResponse> RestoreAsync(IDeviceViewModel device, IRalsalorBackup ralsalorBackup)
        {
            var fileStorageDataManagementInformation = await GetFileStorageDataManagementInformation(device.Connector);
            // A failed information request ends the restore before any page is written.
            if (!fileStorageDataManagementInformation.ExecutionResult)
                return new PrinterBackupResponse(Resources.BackupServicePreparationError);

            double totalProgress = 0;
            
            for (var i = 0; i < PageCount; i++)
            {
                var response = await FileSaveDataWrite(device.Connector, i, ralsalorBackup.Data[i]);
                if (!response.Success)
                    return new PrinterBackupResponse(Resources.BackupServiceConnectionError);

                // An empty or missing reply does not count: i is stepped back so the next pass
                // sends the same page again, and progress is not advanced.
                if (response.Data == null || !response.Data.Any())
                {
                    i--;
                    continue;
                }

                // Each page adds 100/2112, about 0.047, so after the last page the total reaches
                // about 100.
                totalProgress += 100.0 / PageCount;
                ProgressManager(totalProgress);
            }
                
            return new PrinterBackupResponse();
        }

        public async Task<IPrinterBackupResponse> BackupAsync(IDeviceViewModel device, string fileName)
        {
            var response = await GetFileStorageDataManagementInformation(device.Connector);
            if (!response.ExecutionResult)
                return new PrinterBackupResponse(Resources.BackupServicePreparationError);

            // Single throws if no builder, or more than one, reports support for this device id
            // and code.
            var backupBuilder = _ralsalorBackupBuilders.Single(x => x.IsSupported(device.DeviceId, device.DeviceCode));
            // The page size and format version from the information reply reach the builder before
            // any page is added.
            backupBuilder.Initialize(device.DeviceCode, PageCount, response.PageSize, response.FormatVersion);

            double totalProgress = 0;
            for (var i = 0; i < PageCount; i++)
            {
                var response2 = await FileSaveDataRequest(device.Connector, i); 
                if (!response2.Success)
                    return new PrinterBackupResponse(Resources.BackupServiceConnectionError);

                // Same retry rule as restore: an empty reply requests the same page index again.
                if (response2.Data == null || !response2.Data.Any())
                {
                    i--;
                    continue;
                }

                backupBuilder.AddPage(response2.Data);   
                totalProgress += 100.0 / PageCount;
                ProgressManager(totalProgress);
            }

            var backupData = backupBuilder.Build();
            try
            {
                // Any exception while writing the file is returned as a file access error instead
                // of being thrown.
                _fileWrapper.WriteAllBytes(fileName, backupData);
            }
            catch (Exception e)
            {
                return new PrinterBackupResponse(Resources.BackupServiceFileAccesError);
            }
            
            return new PrinterBackupResponse();
        }

        private async Task<FileStorageDataManagementInformation> GetFileStorageDataManagementInformation(IPrinterConnector printerConnector)
        {
            var buffer =
                _printerNativeCommandsService.FileStorageDataManagementInformationRequestCommand(true).ToArray();

            try
            {
                // The second SendAndRead argument differs per command: 20 here, 1029 for a page
                // read and 8 for a page write.
                var response = await printerConnector.SendAndRead(buffer, 20);
                return _printerNativeCommandsService.ParseFileStorageDataManagementInformation(response);
            }
            catch (ApiException ex)
            {
                // An ApiException becomes an information object built from false, -1 and -1, which
                // both callers test through ExecutionResult.
                return new FileStorageDataManagementInformation(false, -1, -1);
            }
        }

        private async Task<IDeviceResponse> FileSaveDataRequest(IPrinterConnector printerConnector, int pageIndex)
        {
            var buffer = _printerNativeCommandsService.FileSaveDataRequestCommand(pageIndex).ToArray();

            try
            {
                var response = await printerConnector.SendAndRead(buffer, 1029);
                return new DeviceResponse(response);
            }
            catch (ApiException ex)
            {
                // ApiException is turned into DeviceResponse.Faulted, which the page loops check
                // through Success.
                return DeviceResponse.Faulted;
            }
        }

        private async Task<IDeviceResponse> FileSaveDataWrite(IPrinterConnector printerConnector, int pageIndex, byte[] value)
        {
            var buffer = _printerNativeCommandsService.FileSaveDataWriteBackCommand(pageIndex, value).ToArray();

            try
            {
                var response = await printerConnector.SendAndRead(buffer, 8);
                // A null reply is passed on as an empty array, so DeviceResponse never receives
                // null.
                return new DeviceResponse(response ?? Array.Empty<byte>());
            }
            catch (ApiException ex)
            {
                return DeviceResponse.Faulted;
            }
        }

        private void ProgressManager(double progress)
        {
            // With no handler assigned nothing is raised; a handler runs synchronously inside the
            // page loop.
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(progress));
        }
    }
}
