/*
 * Describes PLN media, which lays labels out in several columns across the roll. Every method
 * except IsSupported casts to IPlnMediaDimension and throws InvalidCastException on other
 * dimensions, so IsSupported must be checked first. Width spans all columns plus the spacers
 * between them, length counts rows of labels rather than marker lengths, and markers are grouped
 * per column count for parallel placement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    public class PlnMediaCommandService : MediaCommandServiceBase, IZebraMediaCommandService
    {
        public bool IsSupported(IMediaDimension mediaDimension) => mediaDimension is IPlnMediaDimension;

        public int CalculatePaperWidth(IMediaDimension mediaDimension)
        {
            var plnMedia = (IPlnMediaDimension) mediaDimension;
            // MediaWidth 250, 3 columns and ColumnSpacer 2 give 250 × 3 / 10 + 2 × 2 = 79; only
            // the width term is divided by 10, and the sum is truncated.
            return (int) (plnMedia.MediaWidth * plnMedia.Columns / 10M + plnMedia.ColumnSpacer * (plnMedia.Columns - 1));
        }

        public decimal CalculatePaperHeight(IMediaDimension mediaDimension, IMarker marker) => mediaDimension.MediaHeight / 10M;

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var plnDimension = (IPlnMediaDimension) mediaDimension;

            // Markers with 2 and 3 copies, 2 job copies and 3 columns give ceil(10 / 3) = 4 rows,
            // and with MediaHeight 120 that is 4 × 120 / 100 = 4.8; zero columns throws
            // DivideByZeroException.
            return Math.Ceiling(((decimal) markers.Sum(x => x.NumberOfCopies * copies) / plnDimension.Columns)) * plnDimension.MediaHeight / 100;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => 90;

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            var plnDimension = (IPlnMediaDimension) mediaDimension;
            // Takes dots per millimetre from the navigator resolution, truncated to an int, and
            // ignores scale, unlike the PFL service.
            var unitConversion = (int) Resolutions.Instance.Navigator.DotsPerMillimeter;
            // Half the column spacer goes above and below each label, so neighbouring labels are a
            // full spacer apart.
            var verticalMargin = (double) plnDimension.ColumnSpacer * unitConversion * 0.5;

            return new Thickness(
                unitConversion,
                verticalMargin,
                unitConversion,
                verticalMargin);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            var plnDimension = (IPlnMediaDimension) mediaDimension;
            // The markers are sliced with the column count and each group's children are then
            // reversed.
            return markers.Slice(plnDimension.Columns).ReverseChildren().ToList();
        }
    }
}
