using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    /// <summary>
    /// Content placement for media with one marker per label: the front image field and, on
    /// double-sided labels, the back one. Media with several markers side by side have their own
    /// services.
    /// </summary>
    public class MediaPrintCommandService : IMediaPrintCommandService
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;

        public MediaPrintCommandService(IPrinterNativeCommandsService printerNativeCommandsService)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
        }

        public bool IsSupported(IMediaDimension mediaDimension)
        {
            return IsSingleMarkerMedia(mediaDimension);
        }

        /// <summary>
        /// Ladder, WM ladder, CM and multi-column platform media hold several markers per label.
        /// </summary>
        internal static bool IsSingleMarkerMedia(IMediaDimension mediaDimension)
        {
            return !(mediaDimension is ILadderMediaDimension)
                   && !(mediaDimension is IWmLadderMediaDimension)
                   && !(mediaDimension is ICmMediaDimension)
                   && !(mediaDimension is IPflMediaDimension pflDimension && pflDimension.ColumnsCount > 1);
        }

        /// <summary>
        /// frontSideOffset (the print dialog's front-side start delta) moves the front image only.
        /// </summary>
        public byte[] MarkerContentCommand(string imageName, PointDescription pointDescription, IMediaDimension mediaDimension,
            bool doubleSide, decimal frontSideOffset, decimal markerLengthAdjustment)
        {
            var result = new List<byte>();
            var frontPoint = new PointDescription(pointDescription.Top, pointDescription.TopOffset + frontSideOffset,
                pointDescription.Left, pointDescription.LeftOffset);
            result.AddRange(_printerNativeCommandsService.MarkerContentCommand(imageName, frontPoint, mediaDimension, doubleSide,
                0, MarkerArea.Front, markerLengthAdjustment));
            if (doubleSide)
            {
                result.AddRange(_printerNativeCommandsService.MarkerContentCommand(MkConstants.BackImageName(imageName), pointDescription,
                    mediaDimension, doubleSide, 0, MarkerArea.Back, markerLengthAdjustment));
            }

            return result.ToArray();
        }
    }
}
