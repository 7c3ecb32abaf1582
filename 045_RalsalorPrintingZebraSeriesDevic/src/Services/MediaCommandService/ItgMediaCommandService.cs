using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    /// <summary>
    /// Tags of a fixed size: the paper is as wide as the media height and as long as the media width
    /// plus header, less the offset that ItgMediaPrinterCommandBuilder shifts the label top by; the
    /// print is rotated 270 degrees.
    /// </summary>
    public class ItgMediaCommandService : MediaCommandServiceBase, IZebraMediaCommandService
    {
        public bool IsSupported(IMediaDimension mediaDimension) => mediaDimension is IItgMediaDimension;

        public int CalculatePaperWidth(IMediaDimension mediaDimension) => (int) (mediaDimension.MediaHeight / 10M);

        /// <summary>
        /// For example, width 200 and header 40 with offset 2 give 22.
        /// </summary>
        public decimal CalculatePaperHeight(IMediaDimension mediaDimension, IMarker marker)
        {
            var itgMedia = (IItgMediaDimension) mediaDimension;
            return (itgMedia.MediaWidth + itgMedia.HeaderHeight) / 10M - (decimal) itgMedia.Offset;
        }

        /// <summary>
        /// Every copy takes one whole tag, whatever the marker length.
        /// </summary>
        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var itgMedia = (IItgMediaDimension) mediaDimension;
            return markers.Sum(x => (itgMedia.MediaWidth + itgMedia.HeaderHeight) / 10M * x.NumberOfCopies) * copies / 10M;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => 180;

        public override int GetPrintRotateAngle(IMediaDimension mediaDimension) => 270;

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) => new Thickness(0d);

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) =>
            markers.Select(x => (IList<IMarker>) new List<IMarker> { x }).ToList();
    }
}
