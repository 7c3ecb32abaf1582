/*
 * Answers the media questions for sleeve media: sizes come from the media height and each marker's
 * own length, each marker forms its own print group, and printing always turns by 270 degrees
 * whatever the preview angle.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    /// <summary>
    /// Sleeves: as on continuous media the paper is as wide as the media height and as long as the
    /// marker, and the print is rotated 270 degrees.
    /// </summary>
    public class SpdMediaCommandService : MediaCommandServiceBase, IZebraMediaCommandService
    {
        public bool IsSupported(IMediaDimension mediaDimension) => mediaDimension is ISpdMediaDimension;

        /// <summary>
        /// The result is truncated toward zero, so a MediaHeight of 455 gives 45.
        /// </summary>
        public int CalculatePaperWidth(IMediaDimension mediaDimension) => (int) (mediaDimension.MediaHeight / 10M);

        public decimal CalculatePaperHeight(IMediaDimension mediaDimension, IMarker marker) => marker.LengthInMillimeters;

        /// <summary>
        /// sortingMode does not change the result; for example, markers of 120 mm with 2 copies and
        /// 80 mm with 1, printed 3 times, give (240 + 80) * 3 / 10 = 96 cm.
        /// </summary>
        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode) =>
            markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / 10M;

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => ((ISpdMediaDimension) mediaDimension).IsRotated ? 180 : 90;

        public override int GetPrintRotateAngle(IMediaDimension mediaDimension) => 270;

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) => new Thickness(20d);

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) =>
            markers.Select(x => (IList<IMarker>) new List<IMarker> { x }).ToList();
    }
}
