/*
 * Turns media dimensions for the header-style media of MK-series devices into marker size, content
 * position, scale, expected media length and preview settings. Callers are expected to check
 * IsSupported first: the other calculation methods cast the dimension to IItgMediaDimension, which
 * throws InvalidCastException for any other kind. Media sizes are divided by 10 before use. The
 * marker's printable width comes from the media width plus the header height, less the media
 * offset, which is moved into the content shift instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class ItgMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IItgMediaDimension;
        }

        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension,
                                                      bool doubleSide, decimal contentStartHorizontalDelta,
                                                      PointDescription pointDescription, DeviceOptions options)
        {

            // The markerLength argument is not used; the marker size comes from the media alone.
            // For example, MediaWidth 500, HeaderHeight 100 and Offset 2 give a width of 600/10 -
            // 2 = 58.
            var itg = (IItgMediaDimension) mediaDimension;
            var height = mediaDimension.MediaHeight / 10m;
            var width = ((mediaDimension.MediaWidth + itg.HeaderHeight) / 10m) - itg.Offset;
            // The same Offset taken off the width is added to the content shift, so the content
            // moves right by the amount the marker shrank.
            var contentDelta = contentStartHorizontalDelta + itg.Offset;
            var displacement = new MarkerDisplacement(0, contentDelta);

            return new MarkerSizeData(width, height, PrintDirection.Right, displacement, 0m, 1, 0m);
        }

        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription,
                                                            IMediaDimension mediaDimension, bool doubleSide,
                                                            int markerNumber, int markerArea,
                                                            decimal markerLengthAdjustment)
        {

            var itg = (IItgMediaDimension) mediaDimension;
            var width = itg.MediaWidth / 10m;
            // Content is mirrored from the right edge, and extraOffset stretches it by
            // markerLengthAdjustment percent of the distance to that edge. For example, MediaWidth
            // 500, Left 10, LeftOffset 1 and adjustment 2 give 40*2/100 = 0.8 and left = 50 - 10 -
            // 1 + 0.8 = 39.8.
            var extraOffset = ((mediaDimension.MediaWidth / 10m) - pointDescription.Left) * markerLengthAdjustment / 100m;
            var top = pointDescription.Top + pointDescription.TopOffset;
            var left = width - pointDescription.Left - pointDescription.LeftOffset + extraOffset;

            return new MarkerContentData(top, left, 90);
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            // The scale is fixed on both axes whatever the media or profile length.
            return new MarkerScaleData(98.4m, 98.4m);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers,
                                                                 int copies, SortingMode sortingMode)
        {
            var itg = (IItgMediaDimension) mediaDimension;
            // Every marker is counted as one full media piece plus header per copy. For example, a
            // (500+100)/10 = 60 piece, markers with 3 and 1 copies, and copies = 2 give 60*4*2/10
            // = 48. An empty list gives 0.
            return markers.Sum(x => ((mediaDimension.MediaWidth + itg.HeaderHeight) / 10m)*x.NumberOfCopies)*
                   copies/10m;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 180;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            return new Thickness(0d, 0d, 0d, 0d);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // Each marker goes into its own one-item group, in input order, so nothing is printed
            // in parallel.
            return markers.Select(x => (IList<IMarker>) new List<IMarker> {x}).ToList();
        }

        public override string PreviewTemplateName
        {
            get { return FileLayoutConstants.MkSeriesDevices_ItgPreviewTemplate; }
        }
    }
}
