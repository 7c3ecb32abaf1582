/*
 * Declares byte-level command builders for this printer model, extending the shared native-command
 * interface. Each builder returns the command as a byte list, while ParseErrorInformation turns a
 * raw response back into an error code.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Ralsalor.Printing.TSeriesDevices.Enums;
using Ralsalor.Printing.TSeriesDevices.Responses;
using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    public interface IPrinterNativeCommandsService : ITSeriesPrinterNativeCommandsService
    {
        ErrorCode ParseErrorInformation(IList<byte> response);
        IList<byte> PrintDensityCommand(int printDensity);
        IList<byte> PrintLengthAdjustment(decimal printLengthAdjustmentPercentage, string mediaCode, int colorId);
        IList<byte> FullCutCommand(FullCut fullCut);
        IList<byte> HalfCutCommand(MarkerSeparator separator);
        /// <summary>
        /// Request and write-back builders come in pairs keyed by the same data kind and page id;
        /// only the write-back variants also take the data bytes.
        /// </summary>
        IList<byte> FileSaveDataRequestCommand(BackupDataKinds dataKind, int pageId);
        IList<byte> FileSaveDataWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);
        IList<byte> FileSaveExtendedDataRequestCommand(BackupDataKinds dataKind, int pageId);
        IList<byte> FileSaveExtendedDataWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);
    }
}
