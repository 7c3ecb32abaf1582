/*
 * Computes layout values for markers printed on DEK-type media: size and offset, content position,
 * scale, expected media length and preview settings. Callers pick this service through
 * IsSupported, and CalculateMarkerSizeData depends on that check because it casts the dimension
 * without testing it. Media sizes are divided by 10 before use, while marker lengths are summed in
 * millimeters and then converted to centimeters.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System.Collections.Generic;
    using System.Linq;

    using Domain.Entities;
    using Domain.Entities.AppSettings;

    using Common;

    using Core.Printing;

    using Ralsalor.Printing.Services;
    using Helpers;


    public class DekMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        /// <summary>
        /// Extra height added on top of the scaled media height; MediaHeight 120 gives 120 / 10 + 4
        /// = 16.
        /// </summary>
        private const decimal RowMinimalHeight = 4;

        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IDekMediaDimension;
        }

        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            var height = (decimal)mediaDimension.MediaHeight / 10 + RowMinimalHeight;
            var width = (decimal)mediaDimension.MediaWidth / 10;

            // Throws InvalidCastException unless IsSupported returned true for this dimension. The
            // vertical offset sums the minimal margin, the content start delta and the DEK offset.
            var dekDimension = (IDekMediaDimension)mediaDimension;
            var offsetY = mediaDimension.MinimalMargin + contentStartHorizontalDelta + dekDimension.Offset;
            var displacement = new MarkerDisplacement(dekDimension.OffsetX, offsetY);

            return new MarkerSizeData(width, height, EncodingSettings.RadixResolution, displacement, decimal.Zero, 1, decimal.Zero);
        }

        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment)
        {
            // A percentage of Left, added to the left position below; Left 50 with adjustment 4
            // gives 2.
            var lengthMargin = (pointDescription.Left * markerLengthAdjustment) / 100;
            // The + 2 - 1 nets to + 1; MediaHeight 120, Top 3 and TopOffset 0 give 12 - 3 + 0 + 1
            // = 10.
            var positionSignOffset = (decimal)mediaDimension.MediaHeight / 10 - pointDescription.Top + pointDescription.TopOffset + 2 - 1;
            var left = pointDescription.Left + pointDescription.LeftOffset + lengthMargin;

            return new MarkerContentData(positionSignOffset, left, 270);
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            return new MarkerScaleData(100, 100);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            // Multiplies each marker's length by its own copy count, sums the results, and
            // multiplies by the job copies; an empty list gives 0.
            return (markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies) / LengthMillimeterToCentimeterScalarConverter;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 0;
        }

        public System.Windows.Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            return new System.Windows.Thickness(0, 0, 0, 0);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // Puts each marker in its own single-item group, in input order, so no group holds
            // more than one marker.
            return markers.Select<IMarker, IList<IMarker>>(x => new List<IMarker> { x }).ToList();
        }
    }
}
