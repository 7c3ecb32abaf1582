/*
 * Backs up and restores a T1000 printer's memory one page at a time over the device connector.
 * Subclasses fill MemoryDataKindTable with each data kind and its page count, and supply the
 * command bytes and expected response lengths; both operations walk that table in the same order.
 * Backup hands each returned page to the one builder that claims the device, then writes the built
 * bytes to a file. Restore takes pages from a loaded backup in that flat order and sends each with
 * a write-back command. Progress is reported through ProgressChanged after each confirmed page.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printing.TSeriesDevices.Properties;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    public abstract class T1000BackupManagerBase : IRalsalorBackupManager
    {
        #region Fields

        private readonly IRalsalorBackupBuilder[] _ralsalorBackupBuilders;

        private readonly IFileWrapper _fileWrapper;

        /// <summary>
        /// Passed with the alignment count to the builder's Initialize before any page is added.
        /// </summary>
        private const int _dataFieldMaxSize = 32;

        private const int _alignmentBytesCount = 1;

        private EventHandler<ProgressChangedEventArgs> _progressChanged;

        #endregion

        #region Properties

        protected abstract int BackupPageCommandResponseLength { get; }

        protected abstract int RestorePageCommandResponseLength { get; }

        #endregion

        protected T1000BackupManagerBase(IRalsalorBackupBuilder[] ralsalorBackupBuilders, IFileWrapper fileWrapper)
        {
            _ralsalorBackupBuilders = ralsalorBackupBuilders;
            _fileWrapper = fileWrapper;
        }

        /// <summary>
        /// A plain property, not an event: assigning replaces any earlier handler instead of adding
        /// to it.
        /// </summary>
        public EventHandler<ProgressChangedEventArgs> ProgressChanged
        {
            get => _progressChanged;
            set => _progressChanged = value;
        }

        public async Task<IPrinterBackupResponse> BackupAsync(IDeviceViewModel device, string fileName)
        {
            // Worked example: the extended manager's table sums to 995 + 118 + 7552 = 8665 pages,
            // so each page adds about 0.0115 percent. An empty table gives a step of infinity, but
            // then the loops never run.
            int pageCount = MemoryDataKindTable.Sum(dataKindInfo => dataKindInfo.PagesCount);
            double progressStep = 100d / pageCount;
            double currentProgress = 0.0;

            // Single throws if no builder, or more than one, claims this device id and code, so
            // the injected builders must not overlap.
            var ralsalorBackupBuilder = _ralsalorBackupBuilders.Single(builder => builder.IsSupported(device.DeviceId, device.DeviceCode));

            ralsalorBackupBuilder.Initialize(device.DeviceCode, pageCount, _dataFieldMaxSize, _alignmentBytesCount);

            foreach (var dataKindInfo in MemoryDataKindTable)
            {
                for (var pageNumber = 0; pageNumber < dataKindInfo.PagesCount; pageNumber++)
                {
                    var backupPageResponse = await SendBackupPageCommand(device.Connector, dataKindInfo.DataKind, pageNumber);
                    // A failed send, including an ApiException caught in SendBackupPageCommand,
                    // ends the backup at once and discards every page gathered so far.
                    if (!backupPageResponse.Success)
                    {
                        return new PrinterBackupResponse(Resources.BackupServiceConnectionError);
                    }

                    if (backupPageResponse.Data == null || backupPageResponse.Data.Length == 0)
                    {
                        // The decrement cancels the loop's increment, so an empty reply makes the
                        // same page be requested again. Progress does not advance for it.
                        pageNumber--;
                        continue;
                    }

                    // The whole response is handed over; the builder decides where the page data
                    // starts in it.
                    ralsalorBackupBuilder.AddPage(backupPageResponse.Data);

                    currentProgress += progressStep;
                    ReportProgressChanged(currentProgress);
                }
            }

            var backupFile = ralsalorBackupBuilder.Build();

            // The file is written only after every page has been read, and any exception while
            // writing becomes the file-access error.
            try
            {
                _fileWrapper.WriteAllBytes(fileName, backupFile);
            }
            catch (Exception)
            {
                return new PrinterBackupResponse(Resources.BackupServiceFileAccesError);
            }

            return new PrinterBackupResponse(null);
        }

        public async Task<IPrinterBackupResponse> RestoreAsync(IDeviceViewModel device, IRalsalorBackup ralsalorBackup)
        {
            int pageCount = MemoryDataKindTable.Sum(dataKindInfo => dataKindInfo.PagesCount);
            double progressStep = 100d / pageCount;
            double currentProgress = 0.0;
            // Index into the flat backup page list. It advances only on a confirmed write, while
            // pageNumberInKind restarts at zero for each kind.
            int pageNumber = 0;

            // Hook that runs before any page is sent; the base version does nothing.
            PrepareBackup(device, ralsalorBackup);

            foreach (var dataKindInfo in MemoryDataKindTable)
            {
                for (var pageNumberInKind = 0; pageNumberInKind < dataKindInfo.PagesCount; pageNumberInKind++)
                {
                    // Assumes ralsalorBackup.Data holds at least as many pages as the table sums
                    // to, in the same kind order used when backing up.
                    var pageData = ralsalorBackup.Data[pageNumber];
                    // The command gets the page number within the current kind, while pageNumber
                    // selects the data from the flat backup list.
                    var restorePageResponse = await SendRestorePageCommand(
                        device.Connector,
                        dataKindInfo.DataKind,
                        pageNumberInKind,
                        pageData);

                    if (!restorePageResponse.Success)
                    {
                        return new PrinterBackupResponse(Resources.BackupServiceConnectionError);
                    }

                    if (restorePageResponse.Data == null || restorePageResponse.Data.Length == 0)
                    {
                        // Same retry as in backup: an empty acknowledgement resends the same page
                        // with the same data.
                        pageNumberInKind--;
                        continue;
                    }

                    pageNumber++;
                    currentProgress += progressStep;
                    ReportProgressChanged(currentProgress);
                }
            }

            return new PrinterBackupResponse(null);
        }

        /// <summary>
        /// Filled by subclass constructors after this initializer has run. Its order fixes the page
        /// order on the device side for both operations.
        /// </summary>
        protected readonly List<BackupDataKindInfo> MemoryDataKindTable = new List<BackupDataKindInfo>();

        public abstract bool IsBackupSupported(int deviceCode);

        public abstract bool IsRestoreSupported(int sourceDeviceCode, int targetDeviceCode);

        protected abstract byte[] GetBackupCommand(BackupDataKinds dataKind, int pageNumber);

        protected abstract byte[] GetRestoreCommand(BackupDataKinds dataKind, int pageNumber, byte[] pageData);

        protected virtual void PrepareBackup(IDeviceViewModel device, IRalsalorBackup ralsalorBackup)
        {
        }

        /// <summary>
        /// A null reply becomes an empty array, which BackupAsync treats as a retry. Only
        /// ApiException is turned into a fault; other exceptions propagate to the caller.
        /// </summary>
        private async Task<IDeviceResponse> SendBackupPageCommand(IPrinterConnector connector, BackupDataKinds dataKind, int pageNumber)
        {
            var command = GetBackupCommand(dataKind, pageNumber);
            try
            {
                var response = await connector.SendAndRead(command, BackupPageCommandResponseLength);
                return new DeviceResponse(response ?? Array.Empty<byte>());
            }
            catch (ApiException)
            {
                return DeviceResponse.Faulted;
            }
        }

        /// <summary>
        /// Mirrors SendBackupPageCommand, but reads the shorter acknowledgement length.
        /// </summary>
        private async Task<IDeviceResponse> SendRestorePageCommand(IPrinterConnector connector, BackupDataKinds dataKind, int pageNumber, byte[] pageData)
        {
            var command = GetRestoreCommand(dataKind, pageNumber, pageData);
            try
            {
                var response = await connector.SendAndRead(command, RestorePageCommandResponseLength);
                return new DeviceResponse(response ?? Array.Empty<byte>());
            }
            catch (ApiException)
            {
                return DeviceResponse.Faulted;
            }
        }

        private void ReportProgressChanged(double percent)
        {
            // Sends the running percentage. Because it is a sum of floating steps, the last value
            // may be a little off 100.
            _progressChanged?.Invoke(this, new ProgressChangedEventArgs(percent));
        }
    }
}
