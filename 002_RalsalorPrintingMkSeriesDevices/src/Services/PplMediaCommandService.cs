/*
 * Lays out PPL media, accepting any IPplMediaDimension. Size data derives width and height from
 * the dimension and packs the PPL offsets into a MarkerDisplacement. Placement mirrors content and
 * turns it 180 degrees. Expected length is summed from marker lengths. Markers are never printed
 * in parallel: each forms its own group, and the preview gets a PPL-specific view model.
 */
using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Controller;
using Ralsalor.Domain.Entities;
using Ralsalor.Core.MarkerComponents;
using System.Linq;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PplMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPplMediaDimension;
        }

        public MarkerSizeData CalculateMarkerSizeData(
            decimal markerLength,
            IMediaDimension mediaDimension,
            bool doubleSide,
            decimal contentStartHorizontalDelta,
            PointDescription pointDescription,
            DeviceOptions options)
        {
            var pplDimension = (IPplMediaDimension)mediaDimension;
            // Axes are crossed: MediaWidth feeds the height value, and MediaHeight × 0.1 feeds the
            // width value.
            var materialHeight = mediaDimension.MediaWidth / LengthMillimeterToCentimeterScalarConverter;

            var materialWidth = (decimal)pplDimension.MediaHeight * 0.1m;

            var offsetY = pplDimension.OffsetY + contentStartHorizontalDelta;
            // OffsetX is negated. OffsetY is shifted by the content start delta and travels inside
            // the displacement object rather than as a bare decimal.
            var displacement = new MarkerDisplacement(-pplDimension.OffsetX, offsetY);
            var misformat = 0m; //Currently not implemented, not supported

            return new MarkerSizeData(
                materialWidth,
                materialHeight,
                DeviceParameterValues.XH_SEN_CONTI,
                displacement,
                0m,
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
            // Same mirroring as the single-column PFL service: X is width minus Left plus
            // TopOffset, and Y is height minus Top plus LeftOffset plus Left scaled by
            // markerLengthAdjustment percent.
            var scaledLeft = pointDescription.Left * markerLengthAdjustment / 100m;
            var materialWidth = mediaDimension.MediaWidth / LengthMillimeterToCentimeterScalarConverter;
            var materialHeight = mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter;

            var x = materialWidth - pointDescription.Left + pointDescription.TopOffset;
            var y = materialHeight - pointDescription.Top + scaledLeft + pointDescription.LeftOffset;
            return new MarkerContentData(x, y, 180);
        }

        public MarkerScaleData CalculateMarkerScaleData(
            IMediaDimension mediaDimension,
            int profileLength)
        {
            return new MarkerScaleData(100, 100);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(
            IMediaDimension mediaDimension,
            IList<IMarker> markers,
            int copies,
            SortingMode sortingMode)
        {
            // Length is independent of sortingMode: the sum of length × per-marker copies, times
            // the job copies, scaled by the converter.
            return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / LengthMillimeterToCentimeterScalarConverter;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 90;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            return new Thickness(0, 0, 0, 0);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // Wraps each marker in a one-element list, so each group holds exactly one marker and
            // the order is kept.
            return markers.Select(x => (IList<IMarker>)new List<IMarker>{ x }).ToList();
        }

        public override string PreviewTemplateName
        {
            get { return DeviceParameterValues.PreviewTemplateName_Ppl_Sg_L; }
        }

        public override IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(
            IList<IMarkerController> controllers,
            bool showBackSide,
            bool rotateBackSide,
            bool doubleSided)
        {
            // Built from the controllers and template name alone; the back-side and double-sided
            // flags are not passed on.
            return new MkPplMarkerPreviewViewModel(controllers, PreviewTemplateName);
        }
    }
}
