/*
 * Calculates layout values for media types that implement IPlnMediaDimension, which print markers
 * across several columns. The column count and spacing flow into the size data, the media-length
 * estimate, the preview margin and the way markers are grouped for parallel printing. A Columns
 * value of zero makes the length estimate divide by zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PlnMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPlnMediaDimension;
        }

        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension,
            bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            var plnMedia = (IPlnMediaDimension)mediaDimension;
            var markerDisplacement = -1m + contentStartHorizontalDelta;

            // markerLength is used for both width and height, and the displacement is one unit
            // before the supplied horizontal delta.
            return new MarkerSizeData(markerLength, markerLength, "RIBBON_REFLEX", markerDisplacement,
                decimal.Zero, plnMedia.Columns, plnMedia.ColumnSpacer);
        }

        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription,
            IMediaDimension mediaDimension, bool doubleSide, int markerNumber,
            int markerArea, decimal markerLengthAdjustment)
        {
            var left = pointDescription.Left * markerLengthAdjustment / 100;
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
            var plnMedia = (IPlnMediaDimension)mediaDimension;

            // Labels are packed into rows of Columns each, and every row uses one MediaHeight. For
            // example, 7 labels across 3 columns need ceil(2.33) = 3 rows, and at MediaHeight 150
            // that gives 3 * 150 / 100 = 4.5 cm.
            return Math.Ceiling((decimal)markers.Sum(x => x.NumberOfCopies * copies) / plnMedia.Columns) * plnMedia.MediaHeight / 100;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 0;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            var plnMedia = (IPlnMediaDimension)mediaDimension;

            // The resolution is truncated to a whole number of dots before it is used in the
            // margins, and the scale argument is not applied.
            int dpms = (int)Resolutions.Instance.Navigator.DotsPerMillimeter;

            // Each vertical side gets half the column spacer in dots, so ColumnSpacer 2 at 8 dots
            // per millimetre gives 2 * 8 * 0.5 = 8. The horizontal sides get one millimetre's
            // worth of dots.
            double margin = (double)plnMedia.ColumnSpacer * dpms * 0.5;
            return new Thickness(dpms, margin, dpms, margin);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            var plnMedia = (IPlnMediaDimension)mediaDimension;
            // Markers are grouped by the column count using the Slice and ReverseChildren
            // extensions, then materialised into a list.
            return markers.Slice(plnMedia.Columns).ReverseChildren().ToList();
        }
    }
}
