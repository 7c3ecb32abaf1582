/*
 * Describes the extended T1000 memory layout as three data kinds (device settings, CTB parameters
 * and marker data) and builds page request and write-back commands through the native commands
 * service. The base class drives the page loops. Backups are taken only from T1000 XL devices. A
 * T1000 XL backup may be restored to a T1000 XL or a T2000.
 */
using Ralsalor.Core;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printing.TSeriesDevices.Properties;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;
using System.Linq;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    public class T1000ExtendedBackupManager : T1000BackupManagerBase, IRalsalorBackupManager
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;

        private const int _deviceSettingsDataSize = 995;

        private const int _ctbParametersSize = 118;

        private const int _markerDataSize = 7552;

        public T1000ExtendedBackupManager(
            IPrinterNativeCommandsService printerNativeCommandsService,
            IRalsalorBackupBuilder[] ralsalorBackupBuilders,
            IFileWrapper fileWrapper) : base(ralsalorBackupBuilders, fileWrapper)
        {
            _printerNativeCommandsService = printerNativeCommandsService;

            // The base walks these in this order for both backup and restore. Reordering them
            // would send restored pages to the wrong kind for existing backup files.
            MemoryDataKindTable.Add(new BackupDataKindInfo(BackupDataKinds.DeviceSettings, _deviceSettingsDataSize));
            MemoryDataKindTable.Add(new BackupDataKindInfo(BackupDataKinds.CTBParameters, _ctbParametersSize));
            MemoryDataKindTable.Add(new BackupDataKindInfo(BackupDataKinds.MarkerData, _markerDataSize));
        }

        /// <summary>
        /// Bytes read back per page request. The extended backup builder skips the first 7 of them.
        /// </summary>
        protected override int BackupPageCommandResponseLength => 39;

        /// <summary>
        /// Bytes read back as the acknowledgement for each written page. An empty reply makes the
        /// base resend the page.
        /// </summary>
        protected override int RestorePageCommandResponseLength => 7;

        public override bool IsBackupSupported(int deviceCode)
        {
            return deviceCode == DeviceCode.T1000XL;
        }

        public override bool IsRestoreSupported(int sourceDeviceCode, int targetDeviceCode)
        {
            // The source must be a T1000 XL. The T2000 is accepted only as a target.
            return sourceDeviceCode == DeviceCode.T1000XL && (targetDeviceCode == DeviceCode.T1000XL || targetDeviceCode == DeviceCode.T2000);
        }

        protected override byte[] GetBackupCommand(BackupDataKinds dataKind, int pageNumber)
        {
            // The page number here is relative to the data kind, not to the whole backup.
            return _printerNativeCommandsService.FileSaveExtendedDataRequestCommand(dataKind, pageNumber).ToArray();
        }

        protected override byte[] GetRestoreCommand(BackupDataKinds dataKind, int pageNumber, byte[] pageData)
        {
            return _printerNativeCommandsService.FileSaveExtendedDataWriteBackCommand(dataKind, pageNumber, pageData).ToArray();
        }
    }
}
