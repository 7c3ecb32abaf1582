/*
 * Describes continuous roll media for Zebra printing. It applies when the media type is flagged
 * continuous, takes paper width from the media height and paper height from each marker's own
 * length, and estimates roll use from marker lengths. Each marker is its own group, previews use
 * no rotation or margin, and printing overrides the base angle with 270 degrees.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    public class ContinuousMediaCommandService : MediaCommandServiceBase, IZebraMediaCommandService
    {
        public bool IsSupported(IMediaDimension mediaDimension) => mediaDimension.MediaType.IsContinous;

        /// <summary>
        /// The cast truncates, so a MediaHeight of 254 gives a width of 25.
        /// </summary>
        public int CalculatePaperWidth(IMediaDimension mediaDimension) => (int) (mediaDimension.MediaHeight / 10M);

        public decimal CalculatePaperHeight(IMediaDimension mediaDimension, IMarker marker) => marker.LengthInMillimeters;

        /// <summary>
        /// Markers of 30 mm with 2 copies and 40 mm with 1 copy, printed twice, give (60 + 40) × 2
        /// / 10 = 20.
        /// </summary>
        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode) =>
            markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / 10;

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) => new Thickness(0, 0, 0, 0);

        /// <summary>
        /// Every marker becomes a one-element list, so no two markers share a row.
        /// </summary>
        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) => markers.Select(x => (IList<IMarker>) new List<IMarker> { x }).ToList();

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => 0;

        public override int GetPrintRotateAngle(IMediaDimension mediaDimension) => 270;
    }
}
