/*
 * Describes PFL media, chosen whenever the dimension implements IPflMediaDimension. Paper size
 * comes straight from the media width and height divided by 10, consumption is estimated from
 * marker lengths as for continuous media, and the preview is turned 90 degrees with margins scaled
 * from the base factor of 12 dots per millimetre.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    public class PflMediaCommandService : MediaCommandServiceBase, IZebraMediaCommandService
    {
        public bool IsSupported(IMediaDimension mediaDimension) => mediaDimension is IPflMediaDimension;

        /// <summary>
        /// The width is truncated to an int, while CalculatePaperHeight keeps MediaHeight / 10 as a
        /// decimal.
        /// </summary>
        public int CalculatePaperWidth(IMediaDimension mediaDimension) => (int) (mediaDimension.MediaWidth / 10M);

        public decimal CalculatePaperHeight(IMediaDimension mediaDimension, IMarker marker) => mediaDimension.MediaHeight / 10M;

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode) =>
            markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / 10;

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => 90;

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            // At scale 0.5, top and bottom get 2.5 × 12 × 0.5 = 15 and left and right get 12 × 0.5
            // = 6; Thickness takes left, top, right, bottom.
            var dynamicMargins = 2.5 * DotsPerMillimeter * scale;
            var staticMarginOffset = DotsPerMillimeter * scale;

            return new Thickness(
                staticMarginOffset,
                dynamicMargins,
                staticMarginOffset,
                dynamicMargins);
        }

        /// <summary>
        /// Slice is given 1 here, where the PLN service gives it the column count.
        /// </summary>
        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) => markers.Slice(1).ToList();
    }
}
