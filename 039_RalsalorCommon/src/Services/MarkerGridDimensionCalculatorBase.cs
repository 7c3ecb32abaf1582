/*
 * Turns row and column sizes into cell rectangles for a marker grid. The start offset of each row
 * and column begins at the frame margin converted to dots. Offsets build up from the first row or
 * column, or from the last one when the grid is rotated. Each cell takes the sum of the rows and
 * columns it spans. The row and column sizes come from a shared sizes calculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public abstract class MarkerGridDimensionCalculatorBase
    {
        private readonly IMarkerGridSizesCalculator _markerGridSizesCalculator;

        protected MarkerGridDimensionCalculatorBase(IMarkerGridSizesCalculator markerGridSizesCalculator)
        {
            _markerGridSizesCalculator = markerGridSizesCalculator;
        }

        protected static IMarkerGridDimension CalculateMarkerGridDimension(
            IList<int> rows,
            IList<int> cols,
            List<IGridComponentSettings> cells,
            IFrameSettings frameSettings,
            bool rotate,
            decimal minWidth,
            IResolution resolution)
        {
            // Rows start at the top margin and columns at the left margin, whether or not the grid
            // is rotated.
            var rowsOffset = CalculateOffset(rows, frameSettings.MarginTopInMm, rotate, resolution);
            var colsOffset = CalculateOffset(cols, frameSettings.MarginLeftInMm, rotate, resolution);

            return new MarkerGridDimension(CalculateCellsDimensions(rows, cols, cells, rowsOffset, colsOffset, rotate), cols, rows, minWidth);
        }

        protected static ICellDimension[][] CalculateCellsDimensions(ICollection<int> rows, ICollection<int> cols, IEnumerable<IGridComponentSettings> cells, IList<int> rowsOffset, IList<int> colsOffset, bool rotate)
        {
            // Only the slot at each cell's starting row and column is filled. Slots covered by a
            // span stay null.
            var cellsMatrix = new ICellDimension[rows.Count][];
            for (var i = 0; i < rows.Count; i++)
            {
                cellsMatrix[i] = new ICellDimension[cols.Count];
            }

            foreach (var cell in cells)
            {
                var width = cols.Skip(cell.Col).Take(cell.ColSpan).Sum();
                var height = rows.Skip(cell.Row).Take(cell.RowSpan).Sum();
                
                // When rotated, the last spanned row or column has the smallest offset, so the
                // cell starts there. Example: for columns [100, 50, 30], offsets are [96, 46, 16].
                // A cell at column 1 with span 2 then starts at 16 and is 80 wide. A span of 0
                // uses the cell's own index.
                var offsetRow = rotate && cell.RowSpan != 0 ? rowsOffset[cell.Row + cell.RowSpan - 1] : rowsOffset[cell.Row];
                var offsetCol = rotate && cell.ColSpan != 0 ? colsOffset[cell.Col + cell.ColSpan - 1] : colsOffset[cell.Col];
                cellsMatrix[cell.Row][cell.Col] = new CellDimension(width, height, offsetRow, offsetCol);
            }

            return cellsMatrix;
        }

        /// <summary>
        /// Empty data throws IndexOutOfRangeException. Example: sizes [100, 50, 30] with a 16-dot
        /// margin give [16, 116, 166] normally and [96, 46, 16] when rotated.
        /// </summary>
        private static int[] CalculateOffset(IList<int> data, decimal marginInMm, bool rotate, IResolution resolution)
        {
            var result = new int[data.Count];

            if (rotate)
            {
                result[result.Length - 1] = (int)Math.Ceiling(marginInMm * resolution.DotsPerMillimeter);
                for (var i = result.Length - 2; i >= 0; i--)
                {
                    result[i] = result[i + 1] + data[i + 1];
                }
            }
            else
            {
                result[0] = (int)Math.Ceiling(marginInMm * resolution.DotsPerMillimeter);
                for (var i = 1; i < result.Length; i++)
                {
                    result[i] = result[i - 1] + data[i - 1];
                }
            }

            return result;
        }

        protected IList<int> CalculateColumnsSize(IList<IGridComponentSettings> cells, IList<ITextModelBase> markerData, decimal width, decimal marginLeftInMm, IList<decimal> columns, IResolution resolution, IList<decimal> rows, decimal height)
        {
            // A width of 0 means automatic sizing, where the columns are sized from the cells and
            // the marker data. Otherwise the given width is split among the columns.
            if (width == 0)
            {
                return _markerGridSizesCalculator.CalculateAutoColumnsSize(cells, markerData, columns.Count, columns,
                    resolution, rows, height);
            }

            return _markerGridSizesCalculator.CalculateColumnsSize(width, marginLeftInMm, columns, resolution);
        }

        protected IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows, IResolution resolution)
        {
            return _markerGridSizesCalculator.CalculateRowsSize(height, marginTopInMm, rows, resolution);
        }
    }
}
