/*
 * Declares the T2000 command contract on top of the T-series one. Builder methods turn print
 * settings, cut settings and file-storage operations into byte sequences. Two parsers turn printer
 * replies into an ErrorCode or a FileStorageDataManagementInformation. Media-dependent builders
 * take the media code, and some also take a color id.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Ralsalor.Printers.T2000.Responses;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Services;

namespace Ralsalor.Printers.T2000.Services
{
    public interface IPrinterNativeCommandsService : ITSeriesPrinterNativeCommandsService
    {
        ErrorCode ParseErrorInformation(IList<byte> response);

        // Printout settings
        IList<byte> PrintDensityCommand(int printDensity, string mediaCode, int colorId);
        IList<byte> PrintLengthModeCommand(LengthAdjustmentModes lengthAdjustmentMode, string mediaCode, int colorId);
        IList<byte> PrintLengthAdjustmentDesignated(decimal printLengthAdjustment, LengthAdjustmentModes lengthAdjustmentMode, string mediaCode, int colorId);
        IList<byte> PrintLengthAdjustment(decimal printLengthAdjustment, LengthAdjustmentModes lengthAdjustmentMode, string mediaCode, int colorId);
        IList<byte> FullCutCommand(string mediaCode, FullCut fullCat);
        IList<byte> HalfCutCommand(string mediaCode, MarkerSeparator separator);

        /// <summary>
        /// File-storage commands: page ids are sent big-endian, and write-back commands append the
        /// caller's data unchanged after their header.
        /// </summary>
        IList<byte> FileStorageDataManagementInformationRequestCommand(bool defragment);
        IList<byte> FileSaveDataRequestCommand(int pageId);
        IList<byte> FileSaveDataWriteBackCommand(int pageId, byte[] data);
        IList<byte> FileSaveDataLegacyWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);
        IList<byte> FileSaveDataLegacyExtendedWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);
        FileStorageDataManagementInformation ParseFileStorageDataManagementInformation(IList<byte> response);
    }


}
