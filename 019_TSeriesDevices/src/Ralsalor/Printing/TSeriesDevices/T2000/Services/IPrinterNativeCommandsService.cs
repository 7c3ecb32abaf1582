/*
 * Defines the T2000 command set on top of the shared T-series interface: builder methods return
 * raw command bytes as IList<byte>, and parse methods turn response bytes into an ErrorCode or a
 * FileStorageDataManagementInformation.
 */
using Norbeza.Core.Components.Enums;
using System.Collections.Generic;
using Ralsalor.Printing.TSeriesDevices.Responses;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.Responses;
using Ralsalor.Printing.TSeriesDevices.Enums;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    /// <summary>
    /// Code typed to this interface sees both these T2000 members and every member inherited from
    /// ITSeriesPrinterNativeCommandsService.
    /// </summary>
    public interface IPrinterNativeCommandsService : ITSeriesPrinterNativeCommandsService
    {
        ErrorCode ParseErrorInformation(IList<byte> response);
        
        IList<byte> PrintDensityCommand(int printDensity, string mediaCode, int colorId);
        
        IList<byte> PrintLengthAdjustment(decimal printLengthAdjustment, string mediaCode, int colorId);
        
        IList<byte> FullCutCommand(string mediaCode, FullCut fullCat);

        IList<byte> HalfCutCommand(string mediaCode, MarkerSeparator separator);

        IList<byte> FileStorageDataManagementInformationRequestCommand(bool defragment);

        IList<byte> FileSaveDataRequestCommand(int pageId);

        IList<byte> FileSaveDataWriteBackCommand(int pageId, byte[] data);

        /// <summary>
        /// The two legacy write-back builders also take a BackupDataKinds value, which
        /// FileSaveDataWriteBackCommand does not.
        /// </summary>
        IList<byte> FileSaveDataLegacyWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);

        IList<byte> FileSaveDataLegacyExtendedWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data);
        
        /// <summary>
        /// The parse result is immutable, so its values stay fixed after this call.
        /// </summary>
        FileStorageDataManagementInformation ParseFileStorageDataManagementInformation(IList<byte> response);

    }
}
