/*
 * Lays out single-column PFL media, where each marker occupies the media on its own. IsSupported
 * claims a PFL dimension only when ColumnsCount is exactly 1. The other methods read plain media
 * width, height and the PFL offsets, choosing the sensor through DetermineSensor. Expected length
 * comes from marker lengths rather than row counts.
 */
using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.GridReliant.Extensions;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System.Linq;

    public class PltfMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            if (dimension is IPflMediaDimension pflDimension && pflDimension.ColumnsCount == 1)
            {
                return true;
            }

            return false;
        }

        public MarkerSizeData CalculateMarkerSizeData(
            decimal markerLength,
            IMediaDimension mediaDimension,
            bool doubleSide,
            decimal contentStartHorizontalDelta,
            PointDescription pointDescription,
            DeviceOptions options)
        {
            var pflDimension = (IPflMediaDimension)mediaDimension;
            var materialWidth = mediaDimension.MediaWidth / LengthMillimeterToCentimeterScalarConverter;
            var materialHeight = mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter;

            // OffsetY is subtracted from the content start delta, while OffsetX passes through
            // unchanged as a separate argument.
            var offsetY = contentStartHorizontalDelta - (decimal)pflDimension.OffsetY;
            var misformat = 0m; //Currently not implemented and not supported

            var sen = DetermineSensor(mediaDimension);
            // Height is passed before width here.
            return new MarkerSizeData(
                materialHeight,
                materialWidth,
                sen,
                offsetY,
                (decimal)pflDimension.OffsetX,
                1,
                misformat);
        }

        public MarkerContentData CalculateMarkerContentData(
            PointDescription pointDescription,
            IMediaDimension mediaDimension,
            bool doubleSide,
            int markerNumber,
            int markerArea,
            decimal markerLengthAdjustment)
        {
            var scaledLeft = pointDescription.Left * markerLengthAdjustment / 100m;
            var materialWidth = mediaDimension.MediaWidth / LengthMillimeterToCentimeterScalarConverter;
            var materialHeight = mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter;

            // Placement is mirrored from the far corner and then turned 180 degrees;
            // markerLengthAdjustment percent of Left stretches only the Y axis.
            var x = materialWidth - pointDescription.Left + pointDescription.TopOffset;
            var y = materialHeight - pointDescription.Top + scaledLeft + pointDescription.LeftOffset;
            return new MarkerContentData(x, y, 180);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(
            IMediaDimension mediaDimension,
            IList<IMarker> markers,
            int copies,
            SortingMode sortingMode)
        {
            // Adds each marker's length times its own copy count, then multiplies by the job
            // copies. SortingMode does not change the result. Markers of 50 mm ×2 and 30 mm ×1
            // with 2 copies give (100 + 30) × 2 = 260 mm before scaling.
            return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies /
                   LengthMillimeterToCentimeterScalarConverter;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 90;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            // Vertical margins are 2.5 millimetres and side margins 1 millimetre, converted to
            // dots and then scaled, so a scale of 0.5 gives a top margin of 1.25 ×
            // DotsPerMillimeter.
            var top = 2.5 * DotsPerMillimeter * scale;
            var margin = DotsPerMillimeter * scale;
            return new Thickness(margin, top, margin, top);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // A group size of 1 matches the single column.
            return markers.Slice(1).ToList();
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            return new MarkerScaleData(100, 100);
        }
    }
}
