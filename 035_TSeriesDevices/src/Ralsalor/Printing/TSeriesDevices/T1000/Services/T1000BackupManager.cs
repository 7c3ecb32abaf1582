/*
 * Configures backup and restore of T1000 memory. The constructor registers three data kinds with
 * their sizes. Page commands come from the native commands service, and fixed response lengths
 * tell the base how many bytes each page exchange returns. Before the base prepares a backup, a
 * T1000 backup bound for a T2000 has its data converted to two-byte codes.
 */
namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    using System.Linq;
    using Ralsalor.Core;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Wrappers;
    using Ralsalor.Printers.T1000.Services;
    using Ralsalor.Printers.TSeries.Enums;
    using Ralsalor.Printing.TSeriesDevices.Services;
    using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

    /// <inheritdoc />
    public class T1000BackupManager : T1000BackupManagerBase, IRalsalorBackupManager
    {
        #region Constants

        /// <summary>
        /// 152 matches the number of pages the two-byte-code converter reads from and writes back
        /// to backup.Data.
        /// </summary>
        private const int ProductionDataMemorySize = 152;
        private const int MachineSettingMemorySize = 30;
        private const int PrintFontMemorySize = 1920;

        #endregion

        #region Private Fields

        private readonly IPrinterNativeCommandsService printerNativeCommandsService;
        private readonly IRalsalorBackupTwoByteCodeConverter ralsalorBackupTwoByteCodeConverter;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public T1000BackupManager(
            IPrinterNativeCommandsService printerNativeCommandsService,
            IRalsalorBackupBuilder[] ralsalorBackupBuilders,
            IFileWrapper fileWrapper,
            IRalsalorBackupTwoByteCodeConverter ralsalorBackupTwoByteCodeConverter) :
            base(ralsalorBackupBuilders, fileWrapper)
        {
            this.printerNativeCommandsService = printerNativeCommandsService;
            this.ralsalorBackupTwoByteCodeConverter = ralsalorBackupTwoByteCodeConverter;

            //Fill memory sizes
            this.MemoryDataKindTable.Add(new BackupDataKindInfo(BackupDataKinds.ProductionData, ProductionDataMemorySize));
            this.MemoryDataKindTable.Add(new BackupDataKindInfo(BackupDataKinds.MachineSetting, MachineSettingMemorySize));
            this.MemoryDataKindTable.Add(new BackupDataKindInfo(BackupDataKinds.PrintFont, PrintFontMemorySize));
        }

        #endregion

        #region Overrides of BackupManagerBase

        /// <inheritdoc />
        protected override int BackupPageCommandResponseLength => 37;

        /// <inheritdoc />
        protected override int RestorePageCommandResponseLength => 5;

        /// <inheritdoc />
        public override bool IsBackupSupported(int deviceCode)
        {
            // Backup is offered only for the T1000 device code.
            return deviceCode == DeviceCode.T1000;
        }

        /// <inheritdoc />
        public override bool IsRestoreSupported(int sourceDeviceCode, int targetDeviceCode)
        {
            // Restore depends only on the source, so a T1000 backup may go to any target. The
            // T2000 case is reshaped in PrepareBackup.
            return sourceDeviceCode == DeviceCode.T1000;
        }

        /// <inheritdoc />
        protected override byte[] GetBackupCommand(BackupDataKinds dataKind, int pageNumber)
        {
            // The data kind and page number go straight into the native save-data request, and the
            // reply is read as a 37-byte response.
            return this.printerNativeCommandsService.FileSaveDataRequestCommand(dataKind, pageNumber).ToArray();
        }

        /// <inheritdoc />
        protected override byte[] GetRestoreCommand(BackupDataKinds dataKind, int pageNumber, byte[] pageData)
        {
            return this.printerNativeCommandsService.FileSaveDataWriteBackCommand(dataKind, pageNumber, pageData)
                .ToArray();
        }

        /// <inheritdoc />
        protected override void PrepareBackup(IDeviceViewModel device, IRalsalorBackup ralsalorBackup)
        {
            // Conversion runs before the base call so the base works on data already in the
            // target's layout. For any other source and target pair, the backup passes through
            // unchanged.
            if (this.ralsalorBackupTwoByteCodeConverter.IsRequired(ralsalorBackup.DeviceCode, device.DeviceCode))
            {
                this.ralsalorBackupTwoByteCodeConverter.Convert(ralsalorBackup);
            }

            base.PrepareBackup(device, ralsalorBackup);
        }

        #endregion
    }
}
