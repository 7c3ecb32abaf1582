/*
 * Computes front and back grid dimensions for a double-sided marker so both sides share one width.
 * Each side's rows and columns are sized from its own components. The wider side's column total
 * sets the common width, and an automatic width may widen it further. Any side narrower than the
 * result is re-sized to that width, and both sides are then combined into the returned dimension.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using MarkerArea = Ralsalor.Core.MarkerComponents.MarkerArea;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Markers.Double.Navigator
{
    public class DoubleSidedMarkerGridDimensionCalculator : MarkerGridDimensionCalculatorBase, IMarkerGridDimensionCalculator
    {
        public DoubleSidedMarkerGridDimensionCalculator(IMarkerGridSizesCalculator markerGridSizesCalculator) : base(markerGridSizesCalculator)
        {
        }

        public bool IsSupported(IFrameSettings settings)
        {
            return settings is IDoubleSideFrameSettings;
        }

        public IMarkerGridDimension Calculate(decimal height, IList<IComponentSettings> components, IList<ITextModelBase> markerData, bool rotateBackSide, decimal minAutoWidth, IResolution resolution)
        {
            // Single throws if the components hold no double-sided frame settings or more than
            // one.
            var frameSettings = components.OfType<IDoubleSideFrameSettings>().Single();

            // Usable width in dots for automatic sizing, truncated by the cast: minAutoWidth 50
            // mm, side margin 2 mm and 8 dots per mm give (50 - 4) * 8 = 368.
            var widthDots = (int)((minAutoWidth - 2 * frameSettings.MarginLeftInMm) * resolution.DotsPerMillimeter);
            var heightMm = height - 2 * frameSettings.MarginTopInMm;

            var gridComponentSettings = components.OfType<IGridComponentSettings>().ToList();
            var frontComponents = gridComponentSettings.Where(x => x.Area == MarkerArea.Front).ToList();

            var rowsSize = CalculateRowsSize(height, frameSettings.MarginTopInMm, frameSettings.Rows, resolution);
            var columnsSize = CalculateColumnsSize(frontComponents, markerData, frameSettings.Width, frameSettings.MarginLeftInMm, frameSettings.Columns, resolution, frameSettings.Rows, heightMm);

            var columnsSizeInDots = columnsSize.Sum();

            var backComponents = gridComponentSettings.Where(x => x.Area == MarkerArea.Back).ToList();

            var backRowsSize = CalculateRowsSize(height, frameSettings.MarginTopInMm, frameSettings.BackRows, resolution);
            var backColumnsSize = CalculateColumnsSize(backComponents, markerData, frameSettings.Width, frameSettings.MarginLeftInMm, frameSettings.BackColumns, resolution, frameSettings.BackRows, heightMm);

            var backColumnsSizeInDots = backColumnsSize.Sum();

            var columnsSizeInDotsMax = System.Math.Max(columnsSizeInDots, backColumnsSizeInDots);

            // Converts the wider side back to millimetres and adds both margins: 320 dots at 8
            // dots per mm give 40 + 2 * 2 = 44 mm.
            var width = ((decimal)columnsSizeInDotsMax / resolution.DotsPerMillimeter) + 2 * frameSettings.MarginLeftInMm;
            var widthMin = width;

            // A zero frame width means automatic; with 368 usable dots against 320 needed, the
            // grid widens to 368 dots and width becomes minAutoWidth.
            if (frameSettings.Width == decimal.Zero)
            {
                if (widthDots > columnsSizeInDotsMax)
                {
                    columnsSizeInDotsMax = widthDots;
                    width = minAutoWidth;
                }
            }

            // Only a side whose total differs from the chosen maximum is re-sized, now against the
            // common width instead of the frame's own width.
            if (columnsSizeInDots != columnsSizeInDotsMax)
                columnsSize = CalculateColumnsSize(frontComponents, markerData, width, frameSettings.MarginLeftInMm, frameSettings.Columns, resolution, frameSettings.Rows, heightMm);

            if (backColumnsSizeInDots != columnsSizeInDotsMax)
                backColumnsSize = CalculateColumnsSize(backComponents, markerData, width, frameSettings.MarginLeftInMm, frameSettings.BackColumns, resolution, frameSettings.BackRows, heightMm);

            // Both sides receive widthMin, the content-fitted width from before any automatic
            // widening, and only the back side may be rotated.
            var dimension = CalculateMarkerGridDimension(rowsSize, columnsSize, frontComponents, frameSettings, false, widthMin, resolution);
            var backSideDimension = CalculateMarkerGridDimension(backRowsSize, backColumnsSize, backComponents, frameSettings, rotateBackSide, widthMin, resolution);

            return new DoubleSideMarkerGridDimension(dimension.CellsDimension,
                dimension.ColumnsDimension,
                dimension.RowsDimension,
                backSideDimension,
                widthMin);
        }
    }
}
