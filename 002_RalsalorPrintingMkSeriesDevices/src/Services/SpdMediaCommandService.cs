/*
 * Gives marker size, content position, scale, expected media length and preview settings for the
 * sleeve-style media of MK-series devices. The marker is as long as the caller's markerLength and
 * as high as the media height divided by 10. GetPreviewRotateAngle casts to ISpdMediaDimension, so
 * callers must check IsSupported first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class SpdMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is ISpdMediaDimension;
        }

        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension,
                                                      bool doubleSide, decimal contentStartHorizontalDelta,
                                                      PointDescription pointDescription, DeviceOptions options)
        {
            var height = mediaDimension.MediaHeight / 10m;
            // The horizontal content shift is passed through unchanged, with no media offset
            // added.
            var displacement = contentStartHorizontalDelta;

            return new MarkerSizeData(markerLength, height, PrintDirection.Right, displacement, 0, 1, 0);
        }

        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription,
                                                            IMediaDimension mediaDimension, bool doubleSide,
                                                            int markerNumber, int markerArea,
                                                            decimal markerLengthAdjustment)
        {
            var width = mediaDimension.MediaWidth / 10m;
            var extraOffset = ((width - pointDescription.Left) * markerLengthAdjustment) / 100m;
            var top = pointDescription.Top + pointDescription.TopOffset;
            // Unlike the Itg variant, LeftOffset is added here. For example, MediaWidth 500, Left
            // 10, LeftOffset 1 and adjustment 2 give 50 - 10 + 1 + 0.8 = 41.8.
            var left = width - pointDescription.Left + pointDescription.LeftOffset + extraOffset;

            return new MarkerContentData(top, left, 90);
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            return new MarkerScaleData(98.4m, 98.4m);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers,
                                                                 int copies, SortingMode sortingMode)
        {
            // The length is summed from each marker's own millimetre length. For example, 120 mm ×
            // 2 and 80 mm × 1 make 320, and copies = 3 gives 960/10 = 96 cm.
            return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / 10m;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            var dimension = (ISpdMediaDimension) mediaDimension;
            // Rotated media previews at 180 degrees, and other media at 90 degrees.
            return dimension.IsRotated ? 180 : 90;
        }


        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            // A uniform 20-unit margin on every side; the scale argument is ignored.
            return new Thickness(20d);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            return markers.Select(x => (IList<IMarker>) new List<IMarker> {x}).ToList();
        }
    }
}
