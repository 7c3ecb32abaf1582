using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService
{
    /// <summary>
    /// Segmented labels in columns: the paper spans all columns with the label X offset between
    /// them, as PltMediaPrinterCommandBuilder places them.
    /// </summary>
    public class PltMediaCommandService : MediaCommandServiceBase, IZebraMediaCommandService
    {
        public bool IsSupported(IMediaDimension mediaDimension) => mediaDimension is IPltMediaDimension;

        /// <summary>
        /// For example, width 250, 3 columns and offset 2 give 75 + 4 = 79.
        /// </summary>
        public int CalculatePaperWidth(IMediaDimension mediaDimension)
        {
            var pltMedia = (IPltMediaDimension) mediaDimension;
            return (int) (pltMedia.MediaWidth * pltMedia.ColumnsCount / 10M + (decimal) pltMedia.LabelOffsetX * (pltMedia.ColumnsCount - 1));
        }

        public decimal CalculatePaperHeight(IMediaDimension mediaDimension, IMarker marker) => mediaDimension.MediaHeight / 10M;

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var pltMedia = (IPltMediaDimension) mediaDimension;

            if (!pltMedia.IsRotatedOnPrint)
            {
                return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / 10;
            }

            // One media height per row of columns; a partly filled row takes a whole height.
            return Math.Ceiling((decimal) markers.Sum(x => x.NumberOfCopies * copies) / pltMedia.ColumnsCount) * pltMedia.MediaHeight / 100;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => ((IPltMediaDimension) mediaDimension).IsRotatedOnPrint ? 90 : 0;

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            var pltMedia = (IPltMediaDimension) mediaDimension;

            // Single-column media use fixed offsets of 5 and 2; offsets above 4 are capped on the
            // left and the excess goes to the right twice over.
            var bottomSize = (pltMedia.ColumnsCount == 1 ? 5 : pltMedia.LabelOffsetX) * 6 * scale;
            var offsetY = pltMedia.ColumnsCount == 1 ? 2 : pltMedia.LabelOffsetY;
            var rightSize = offsetY;
            if (offsetY > 4)
            {
                rightSize = 2 * offsetY - 4;
                offsetY = 4;
            }

            return new Thickness(offsetY * 6 * scale, bottomSize, rightSize * 6 * scale, bottomSize);
        }

        /// <summary>
        /// Rows of ColumnsCount markers, each row reversed.
        /// </summary>
        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) =>
            markers.Slice(((IPltMediaDimension) mediaDimension).ColumnsCount).ReverseChildren().ToList();
    }
}
