/*
 * Declares the T1000 printer's extra operations on top of the shared T-series command set:
 * building byte commands for density, print length, full and half cuts and backup-data transfer,
 * and parsing the printer's error reply.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Services;
using System.Collections.Generic;

namespace Ralsalor.Printers.T1000.Services
{
    public interface IPrinterNativeCommandsService : ITSeriesPrinterNativeCommandsService
    {
        ErrorCode ParseErrorInformation(IList<byte> response);
        IList<byte> PrintDensityCommand(int printDensity);
        IList<byte> PrintLengthAdjustment(decimal printLengthAdjustmentPercentage, string mediaCode, int colorId);
        IList<byte> FullCutCommand(FullCut fullCut);
        IList<byte> HalfCutCommand(MarkerSeparator separator);
        IList<byte> FileSaveDataRequestCommand(BackupDataKinds dataKind, int pageId);
        IList<byte> FileSaveDataWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);
        /// <summary>
        /// The Extended pair takes the same arguments as the plain FileSave pair; the
        /// implementation differs only in how wide the page id is encoded.
        /// </summary>
        IList<byte> FileSaveExtendedDataRequestCommand(BackupDataKinds dataKind, int pageId);
        IList<byte> FileSaveExtendedDataWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);
    }
}
