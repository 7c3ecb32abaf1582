/*
 * Places content for multi-column platform media by reporting one sector per column to the ladder
 * base.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Commands.MediaPrintCommands;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    /// <summary>
    /// Content placement for platform media with several columns: one slot per column.
    /// </summary>
    public class PltfColumnMediaPrintCommandService : LadderMediaPrintCommandServiceBase<IPflMediaDimension>, IMediaPrintCommandService
    {
        public PltfColumnMediaPrintCommandService(IPrinterNativeCommandsService printerNativeCommandsService) : base(printerNativeCommandsService)
        {
        }

        public bool IsSupported(IMediaDimension mediaDimension)
        {
            // Platform media with ColumnsCount of 1 or less fails here and passes
            // MediaPrintCommandService.IsSingleMarkerMedia instead, since that test is the exact
            // complement for platform media.
            return mediaDimension is IPflMediaDimension pflDimension && pflDimension.ColumnsCount > 1;
        }

        protected override int GetSectorsCount(IPflMediaDimension dimension)
        {
            return dimension.ColumnsCount;
        }
    }
}
