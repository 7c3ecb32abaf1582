using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Commands.MediaPrintCommands;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    /// <summary>
    /// Content placement for CM media: one slot per marker of a row (a single slot on CM single).
    /// </summary>
    public class CmMediaPrintCommandService : LadderMediaPrintCommandServiceBase<ICmMediaDimension>, IMediaPrintCommandService
    {
        public CmMediaPrintCommandService(IPrinterNativeCommandsService printerNativeCommandsService) : base(printerNativeCommandsService)
        {
        }

        public bool IsSupported(IMediaDimension mediaDimension)
        {
            return mediaDimension is ICmMediaDimension;
        }

        protected override int GetSectorsCount(ICmMediaDimension dimension)
        {
            return dimension.MarkersPerRow;
        }
    }
}
