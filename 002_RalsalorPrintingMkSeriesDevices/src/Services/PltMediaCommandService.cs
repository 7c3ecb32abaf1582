/*
 * Turns a label-sheet media dimension into print geometry: axis sizes, content start, marker
 * position and rotation, media used, preview angle and margins, and column grouping. Every method
 * after IsSupported casts the dimension to IPltMediaDimension without checking, so IsSupported has
 * to pass first. IsRotatedOnPrint picks between two layouts throughout: rotated swaps the axes,
 * turns content 180 degrees and counts media by rows, while unrotated uses 270 degrees and counts
 * media by marker length. Media sizes are divided by 10 before use as centimetre values.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PltMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        /// <summary>
        /// The other methods rely on this check, because their casts would throw
        /// InvalidCastException for any other dimension type.
        /// </summary>
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPltMediaDimension;
        }

        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, Ralsalor.Core.Printing.DeviceOptions options)
        {
            IPltMediaDimension pltMediaDimension = (IPltMediaDimension)mediaDimension;

            decimal mediumHeightInCm = (decimal)mediaDimension.MediaHeight / 10;
            decimal mediumWidthInCm = (decimal)mediaDimension.MediaWidth / 10;
            // Rotation swaps the axes: MediaHeight 500 and MediaWidth 300 give horizontal 30 and
            // vertical 50 when rotated, and horizontal 50 and vertical 30 otherwise.
            decimal horizontalDementionInCm = pltMediaDimension.IsRotatedOnPrint ? mediumWidthInCm : mediumHeightInCm;
            decimal verticalDementionInCm = pltMediaDimension.IsRotatedOnPrint ? mediumHeightInCm : mediumWidthInCm;
            // The horizontal delta feeds the vertical start, less 0.5 and the Y label margin:
            // delta 3 and LabelMarginY 1 give 1.5.
            decimal contentVerticalStartPosition = contentStartHorizontalDelta - 0.5m - (decimal)pltMediaDimension.LabelMarginY;
            decimal contentHorizontalStartPosition = (decimal)pltMediaDimension.LabelMarginX;

            var sensor = DetermineSensor(mediaDimension);

            // Vertical size comes before horizontal, and the Y offset, column count and X offset
            // are passed through from the dimension unchanged.
            return new MarkerSizeData(
                verticalDementionInCm,
                horizontalDementionInCm,
                sensor,
                new MarkerDisplacement(
                    contentHorizontalStartPosition,
                    contentVerticalStartPosition),
                (decimal)pltMediaDimension.LabelOffsetY, pltMediaDimension.ColumnsCount, (decimal)pltMediaDimension.LabelOffsetX);
        }

        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment)
        {
            decimal includeLengthAdjustmentDimension;

            decimal mediumHeightInCm = (decimal)mediaDimension.MediaHeight / 10;
            var pltMediaDimension = (IPltMediaDimension)mediaDimension;

            // When rotated, both coordinates are measured back from the far media edges. The
            // length adjustment is a percentage of the distance along the length axis.
            if (pltMediaDimension.IsRotatedOnPrint)
            {
                // Height 500 gives 50 cm, so Top 10 with adjustment 5 adds (50 - 10) * 5 / 100 = 2
                // to the left position.
                includeLengthAdjustmentDimension = (mediumHeightInCm - pointDescription.Top) * markerLengthAdjustment / 100;
                decimal mediumWidthInCm = (decimal)mediaDimension.MediaWidth / 10;
                decimal contentTopOnPrint = mediumWidthInCm - pointDescription.Left
                                            + pointDescription.TopOffset;
                decimal contentLeftOnPrint = mediumHeightInCm - pointDescription.Top + includeLengthAdjustmentDimension
                                         + pointDescription.LeftOffset;

                return new MarkerContentData(contentTopOnPrint, contentLeftOnPrint, 180);
            }
            // Unrotated, the adjustment scales Left instead: Left 10 with adjustment 2 adds 0.2.
            includeLengthAdjustmentDimension = pointDescription.Left * markerLengthAdjustment / 100;
            decimal contentTop = mediumHeightInCm - pointDescription.Top + pointDescription.TopOffset;
            decimal contentLeft = pointDescription.Left + includeLengthAdjustmentDimension + pointDescription.LeftOffset;

            return new MarkerContentData(contentTop, contentLeft, 270);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var pltMediaDimension = (IPltMediaDimension)mediaDimension;
            // Labels are spread across columns and rounded up to whole rows: markers with 3 and 2
            // copies, 2 job copies and 3 columns give 10 labels and 4 rows.
            var column = Math.Ceiling((decimal)markers.Sum(x => x.NumberOfCopies * copies) / pltMediaDimension.ColumnsCount);

            if (!pltMediaDimension.IsRotatedOnPrint)
            {
                // Unrotated media length is the sum of each marker's length times its copies,
                // times the job copies, converted by the base-class scalar.
                return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / LengthMillimeterToCentimeterScalarConverter;
            }

            // Rotated media grows by one MediaHeight per row: 4 rows with MediaHeight 500 give 20.
            return column * pltMediaDimension.MediaHeight / 100;
        }
        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            var pltMediaDimension = (IPltMediaDimension)mediaDimension;

            // Rotated media is previewed turned 90 degrees, matching the swapped axes used for
            // printing.
            if (pltMediaDimension.IsRotatedOnPrint)
            {
                return 90;
            }

            return 0;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            var pltMediaDimension = (IPltMediaDimension)mediaDimension;

            // A single column uses the fixed values 5 and 2 in place of the label offsets. Every
            // side is multiplied by 6 and by scale, and the same bottom value is used for both top
            // and bottom.
            var bottomSize = (pltMediaDimension.ColumnsCount == 1 ? 5 : pltMediaDimension.LabelOffsetX) * 6 * scale;
            var offsetY = pltMediaDimension.ColumnsCount == 1 ? 2 : pltMediaDimension.LabelOffsetY;
            var rightSize = offsetY;
            // Any Y offset above 4 is capped at 4 on the left and the excess goes to the right:
            // offsetY 6 gives right 8 and left 4, which at scale 1 become 48 and 24.
            if (offsetY > 4)
            {
                rightSize = 2 * offsetY - 4;
                offsetY = 4;
            }
            var leftSize = offsetY * 6 * scale;
            var scaledRightSize = rightSize * 6 * scale;
            return new Thickness(leftSize, bottomSize, scaledRightSize, bottomSize);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            var pltMediaDimension = (IPltMediaDimension)mediaDimension;
            return markers.Slice(pltMediaDimension.ColumnsCount).ReverseChildren().ToList();
        }
        /// <summary>
        /// The scale is fixed at 98.4 on both axes, whatever the media or profile length.
        /// </summary>
        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            return new MarkerScaleData(98.4m, 98.4m);
        }
    }
}
