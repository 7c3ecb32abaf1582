/*
 * Converts media dimensions and marker placement into printer layout values for media types that
 * implement IEplMediaDimension, and also supplies the matching preview geometry and media-length
 * estimate. Every method except IsSupported casts the dimension to IEplMediaDimension, so callers
 * should check IsSupported first. The RotatedOnPrint flag changes several results: it swaps page
 * width and height, picks the content formula, sets the preview angle and selects how consumed
 * length is computed.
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
    public class EplEpfMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IEplMediaDimension;
        }

        /// <summary>
        /// Ignores markerLength, doubleSide, pointDescription and options. The result always uses
        /// the fixed "RIBBON_REFLEX" sensor, a single column with zero spacing, and a displacement
        /// of 0.95 plus the supplied horizontal delta.
        /// </summary>
        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension,
            bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            var markerDisplacement = 0.95m + contentStartHorizontalDelta;

            // Media sizes come in tenths of a millimetre, so dividing by 10 gives millimetres; for
            // example, 500 becomes 50.
            var mediaWidth = (decimal)mediaDimension.MediaWidth / 10;
            var mediaHeight = (decimal)mediaDimension.MediaHeight / 10;

            var eplMedia = (IEplMediaDimension)mediaDimension;
            // When the media is rotated on print, the page takes the media height as its width and
            // the media width as its height.
            var pageWidth = eplMedia.RotatedOnPrint
                ? mediaHeight
                : mediaWidth;
            var pageHeight = eplMedia.RotatedOnPrint
                ? mediaWidth
                : mediaHeight;
            return new MarkerSizeData(
                pageWidth,
                pageHeight,
                "RIBBON_REFLEX",
                markerDisplacement,
                decimal.Zero,
                1, decimal.Zero);
        }

        /// <summary>
        /// Both branches add markerLengthAdjustment as a percentage of a measured distance, and
        /// they pass 180 or 270 as the third argument.
        /// </summary>
        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, 
            IMediaDimension mediaDimension, bool doubleSide, int markerNumber,
            int markerArea, decimal markerLengthAdjustment)
        {
            var mediaHeightInMillimeter = (decimal)mediaDimension.MediaHeight / 10;
            if (((IEplMediaDimension)mediaDimension).RotatedOnPrint)
            {
                // Worked example: with MediaHeight 300 (30 mm), Top 10 and an adjustment of 5,
                // left is (30 - 10) * 5 / 100 = 1.0, so angle becomes 20 + 1.0 + LeftOffset.
                var left = (mediaHeightInMillimeter - pointDescription.Top) * markerLengthAdjustment / 100;
                var top = (decimal)mediaDimension.MediaWidth / 10 - pointDescription.Left + pointDescription.TopOffset;
                var angle = mediaHeightInMillimeter - pointDescription.Top + left + pointDescription.LeftOffset;
                return new MarkerContentData(top, angle, 180);
            }
            else
            {
                // Worked example: with Left 40 and an adjustment of 5, top is 2, so angle becomes
                // 40 + 2 + LeftOffset.
                var top = pointDescription.Left * markerLengthAdjustment / 100;
                var left = mediaHeightInMillimeter - pointDescription.Top + pointDescription.TopOffset;
                var angle = pointDescription.Left + top + pointDescription.LeftOffset;
                return new MarkerContentData(left, angle, 270);
            }
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            // Both axes are scaled by the same fixed factor, whatever the media or profile length.
            return new MarkerScaleData(98.4m, 98.4m);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, 
            IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var eplMedia = (IEplMediaDimension)mediaDimension;

            // Unrotated media are measured by marker length: two 50 mm markers with one copy each,
            // printed twice, give (50 + 50) * 2 / 10 = 20 cm.
            if (!eplMedia.RotatedOnPrint)
                return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / LengthMillimeterToCentimeterScalarConverter;
            else
                return (decimal)(markers.Sum(x => x.NumberOfCopies * copies) * mediaDimension.MediaHeight) / 100;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return ((IEplMediaDimension)mediaDimension).RotatedOnPrint ? 90 : 0;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            // With LabelMargin 2 and scale 1, the horizontal margin is (2 * 6 + 6) = 18, and the
            // vertical margin is a fixed 60 scaled the same way.
            var horizontal = (((IEplMediaDimension)mediaDimension).LabelMargin * 6 + 6) * scale;
            var vertical = 60 * scale;
            return new Thickness(horizontal, vertical, horizontal, vertical);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // Each marker gets its own single-item group, in input order, so no two markers print
            // side by side.
            return markers.Select(x => (IList<IMarker>)(new List<IMarker>() { x })).ToList();
        }
    }
}
