/*
 * Computes print geometry for non-horizontal media that uses one fixed sensor and a single column.
 * Double-sided printing doubles the horizontal size, and back-side content is moved down by one
 * media height. Long profiles are shrunk horizontally unless the media has one particular size.
 * Previews get no rotation and no margin, and each marker is placed in its own group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PpqMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            // Horizontal variants are rejected.
            return dimension is IPpqMediaDimension ppqMediaDimension && !ppqMediaDimension.IsHorizontal;
        }

        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            // Double-sided printing doubles the size: MediaHeight 500 gives 50, or 100 when
            // double-sided.
            decimal sizeHorizontal = GetSizeHorizontal(mediaDimension, doubleSide);
            // The width in centimetres is cut to 92% and rounded to one decimal: width 305 gives
            // 30.5 * 0.92 = 28.06, which rounds to 28.1.
            decimal sizeVertical = System.Math.Round((decimal)mediaDimension.MediaWidth * 0.1m * 0.92m, 1);
            // The content start is moved back 2.5 from the delta: delta 4 gives 1.5.
            decimal horizontalDisplacement = -2.5m + contentStartHorizontalDelta;

            return new MarkerSizeData(
                sizeVertical,
                sizeHorizontal,
                DomainConstants.PpqSensor,
                horizontalDisplacement,
                0m,
                1,
                0m);
        }

        private static decimal GetSizeHorizontal(IMediaDimension x, bool doubleSide)
        {
            decimal baseSize = (decimal)x.MediaHeight / 10;
            return doubleSide ? baseSize * 2 : baseSize;
        }

        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment)
        {
            decimal contentLengthAdjustment = pointDescription.Left * markerLengthAdjustment / 100;
            decimal mediumHeightInCm = (decimal)mediaDimension.MediaHeight / 10;
            decimal contentTop = mediumHeightInCm - pointDescription.Top + pointDescription.TopOffset;
            decimal contentLeft = pointDescription.Left + contentLengthAdjustment + pointDescription.LeftOffset;
            // The back side sits in the second half of the doubled height: with height 50 and Top
            // 10, the top becomes 90 instead of 40.
            if (doubleSide && markerArea == MarkerArea.Back)
            {
                contentTop = mediumHeightInCm * 2 - pointDescription.Top + pointDescription.TopOffset;
            }

            return new MarkerContentData(contentTop, contentLeft, 270);
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            // Profiles longer than 480, such as 481, shrink horizontally to 95%, except on media
            // that is exactly 500 by 1000, which stays at 100.
            decimal horizontalScale = profileLength > 480 ? 95 : 100;
            if (mediaDimension.MediaHeight == 500 && mediaDimension.MediaWidth == 1000)
            {
                horizontalScale = 100;
            }
            return new MarkerScaleData(100, horizontalScale);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            // Media length is each marker's length times its copies, summed, times the job copies,
            // converted by the base-class scalar.
            return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / LengthMillimeterToCentimeterScalarConverter;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 0;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            return new Thickness(0, 0, 0, 0);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // Each marker gets its own single-element group, in the original order, so nothing is
            // printed side by side.
            return markers.Select(x => (IList<IMarker>)new List<IMarker> { x }).ToList();
        }
    }

}
