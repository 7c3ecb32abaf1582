/*
 * Calculates layout values for media types that implement IPctMediaDimension. Its size comes from
 * the media's detailed width and height, and its displacement from the media margin and X offset.
 * Content positions use a single 270 formula with no rotation branch. The preview is neither
 * rotated nor given a margin, and each marker prints on its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PctMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPctMediaDimension;
        }

        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension,
            bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            var pctMedia = (IPctMediaDimension)mediaDimension;
            // DetailedHeight and DetailedWidth are used as they are, with no tenths-to-millimetre
            // division, unlike the MediaHeight used in CalculateMarkerContentData.
            var mediaHeight = (decimal)pctMedia.DetailedHeight;
            var mediaWidth = (decimal)pctMedia.DetailedWidth;

            // Only the second argument carries a value. For example, MinimalMargin 1, delta 0 and
            // OffsetX 0.5 give 3.0 + 1 + 0 + 0.5 = 4.5.
            var markerDisplacement =
                new MarkerDisplacement(0,
                    3.0m + pctMedia.MinimalMargin + contentStartHorizontalDelta + (decimal)pctMedia.OffsetX);

            return new MarkerSizeData(mediaWidth, mediaHeight, "RIBBON_REFLEX", markerDisplacement,
                decimal.Zero, 1, decimal.Zero);
        }

        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription,
            IMediaDimension mediaDimension, bool doubleSide, int markerNumber,
            int markerArea, decimal markerLengthAdjustment)
        {
            // markerLengthAdjustment acts as a percentage of Left: Left 40 with an adjustment of 5
            // adds 2, so angle becomes 40 + 2 + LeftOffset.
            var left = pointDescription.Left * markerLengthAdjustment / 100;
            // MediaHeight is converted from tenths to millimetres before Top is subtracted, so 300
            // with Top 10 gives 20 plus TopOffset.
            var top = (decimal)mediaDimension.MediaHeight / 10 - pointDescription.Top + pointDescription.TopOffset;
            var angle = pointDescription.Left + left + pointDescription.LeftOffset;

            return new MarkerContentData(top, angle, 270);
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            return new MarkerScaleData(100, 100);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension,
            IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            // A 30 mm marker with two copies, printed three times, gives 30 * 2 * 3 / 10 = 18 cm.
            return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / LengthMillimeterToCentimeterScalarConverter;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 0;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            // A zero margin on all four sides, whatever the scale.
            return new Thickness(0);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            return markers.Select(x => (IList<IMarker>)(new List<IMarker>() { x })).ToList();
        }
    }
}
