/*
 * Per-media contract for encoding marker content: IsSupported lets a caller check whether an
 * implementation handles a media dimension before asking it for content bytes.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    public interface IMediaPrintCommandService
    {
        bool IsSupported(IMediaDimension mediaDimension);
       
        /// <summary>
        /// Takes a frontSideOffset in place of the marker number and area used by the native
        /// MarkerContentCommand.
        /// </summary>
        byte[] MarkerContentCommand(string imageName, PointDescription pointDescription, IMediaDimension mediaDimension,
            bool doubleSide, decimal frontSideOffset, decimal markerLengthAdjustment);
    }
}
