/*
 * Computes the pixel layout of a marker grid from its frame settings: row heights, column widths,
 * the offset of each row and column from the margin, and the rectangle of each grid component's
 * cell. The sizes come from the injected IMarkerGridSizesCalculator. A frame with a fixed width is
 * split by percentages; a frame with Width 0 is measured from its content. A double-sided frame
 * also gets a back grid, which may be mirrored, and both sides end up with the same pixel width.
 * Millimetres are multiplied by 12 to give pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class MarkerComponentsPositionCalculator : IMarkerComponentsPositionCalculator
    {
        private readonly IMarkerGridSizesCalculator _markerGridSizesCalculator;


        public MarkerComponentsPositionCalculator(IMarkerGridSizesCalculator markerGridSizesCalculator)
        {
            _markerGridSizesCalculator = markerGridSizesCalculator;
        }


        /// <summary>
        /// There must be exactly one IFrameSettings among the components, or Single throws. An
        /// auto-width pass also rewrites frameSettings.Columns or BackColumns with content-based
        /// percentages. Later recalculations over a fixed width reuse those percentages to spread
        /// the wider width.
        /// </summary>
        public IMarkerGridDimension CalculateMarkerGridDimension(decimal height, IList<IComponentSettings> components,
                                                                 IList<TextModel> markerData, bool rotateBackSide, decimal minAutoWidth)
        {
            var frameSettings = components.OfType<IFrameSettings>().Single();
            // This is the pixel width left for columns at the minimum auto width, after removing
            // the left margin on both sides; the fraction is truncated.
            var minAutoWidthPx = (int)((minAutoWidth - new decimal(2) * frameSettings.MarginLeftInMm) * new decimal(12));
            var doubleSideFrameSettings = frameSettings as IDoubleSideFrameSettings;
            var gridComponents = components.OfType<IGridComponentSettings>().ToList();
            var frontGridComponents = gridComponents.Where(x => x.Area == MarkerArea.Front).ToList();

            var rowsSize = CalculateRowsSize(height, frameSettings.MarginTopInMm, frameSettings.Rows);
            var colsSize = CalculateColumnsSize(frontGridComponents, markerData, frameSettings.Width, frameSettings.MarginLeftInMm, frameSettings.Columns);
            var frontMarkerWidthPx = colsSize.Sum();
            
            if (doubleSideFrameSettings == null)
            {
                var frontGridWidth = ((decimal)frontMarkerWidthPx / 12) + 2 * frameSettings.MarginLeftInMm;
                if (frameSettings.Width == 0 && minAutoWidthPx > frontMarkerWidthPx)
                {
                    // Content is narrower than the minimum, so the columns are spread over
                    // minAutoWidth; a fixed frame width keeps its columns as computed.
                    colsSize = CalculateColumnsSize(frontGridComponents, markerData, minAutoWidth, frameSettings.MarginLeftInMm, frameSettings.Columns);
                }
                return CalculateMarkerGridDimension(rowsSize, colsSize, frontGridComponents, frameSettings.MarginTopInMm, frameSettings.MarginLeftInMm, false, frontGridWidth);
            }

            var backGridComponents = gridComponents.Where(x => x.Area == MarkerArea.Back).ToList();
            var backRowsSize = CalculateRowsSize(height, frameSettings.MarginTopInMm, doubleSideFrameSettings.BackRows);
            var backColsSize = CalculateColumnsSize(backGridComponents, markerData, frameSettings.Width, frameSettings.MarginLeftInMm, doubleSideFrameSettings.BackColumns);
            var backMarkerWidthPxTemp = backColsSize.Sum();
            // Both sides are brought to the wider of the two content widths, or to minAutoWidth if
            // that is larger and the frame width is automatic.
            var markerWidthPx = Math.Max(frontMarkerWidthPx, backMarkerWidthPxTemp);
            var gridWidthTemp = ((decimal)markerWidthPx / 12) + 2 * frameSettings.MarginLeftInMm;
            var gridWidth = gridWidthTemp;
            if (frameSettings.Width == 0 && minAutoWidthPx > markerWidthPx)
            {
                markerWidthPx = minAutoWidthPx;
                gridWidthTemp = minAutoWidth;
            }
            // Any side whose width differs from the target is recomputed as a fixed width of
            // gridWidthTemp, which gives exactly markerWidthPx. Example: margin 2 mm, front 300 px
            // and back 240 px give gridWidthTemp = 300 / 12 + 4 = 29 mm, so the back columns are
            // spread over (29 - 4) * 12 = 300 px. With a fixed Width, both sides already share one
            // width, so neither recalculation runs.
            if (frontMarkerWidthPx != markerWidthPx)
            {
                colsSize = CalculateColumnsSize(frontGridComponents, markerData, gridWidthTemp, frameSettings.MarginLeftInMm, frameSettings.Columns);
            }
            if (backMarkerWidthPxTemp != markerWidthPx)
            {
                backColsSize = CalculateColumnsSize(backGridComponents, markerData, gridWidthTemp, frameSettings.MarginLeftInMm, doubleSideFrameSettings.BackColumns);
            }
            var front = CalculateMarkerGridDimension(rowsSize, colsSize, frontGridComponents, frameSettings.MarginTopInMm, frameSettings.MarginLeftInMm, false, gridWidth);
            // Only the back grid gets the rotate flag; the front is never mirrored.
            var back = CalculateMarkerGridDimension(backRowsSize, backColsSize, backGridComponents, frameSettings.MarginTopInMm, frameSettings.MarginLeftInMm, rotateBackSide, gridWidth);
            return new DoubleSideMarkerGridDimension(front.CellsDimension, front.ColumnsDimension, front.RowsDimension, back, gridWidth);
        }

        private static MarkerGridDimension CalculateMarkerGridDimension(IList<int> rows, IList<int> cols, List<IGridComponentSettings> cells,
                                                   decimal marginTopInMm, decimal marginLeftInMm, bool rotate, decimal minWidth)
        {
            var rowsOffset = CalculateOffset(rows, marginTopInMm, rotate);
            var colsOffset = CalculateOffset(cols, marginLeftInMm, rotate);

            return new MarkerGridDimension(CalculateCellsDimensions(rows, cols, cells, rowsOffset, colsOffset, rotate), cols, rows, minWidth);
        }

        /// <summary>
        /// Builds a rows-by-columns jagged array and fills only the origin cell of each component;
        /// spanned positions and unused positions stay null. Width and height are the sums of the
        /// spanned sizes. When rotated, offsets shrink as the index grows, so top and left come
        /// from the last spanned row and column. A span of 0 falls back to the component's own row
        /// or column.
        /// </summary>
        private static ICellDimension[][] CalculateCellsDimensions(ICollection<int> rows, ICollection<int> cols, IEnumerable<IGridComponentSettings> cells,
                                                            IList<int> rowsOffset, IList<int> colsOffset, bool rotate)
        {
            var result = new ICellDimension[rows.Count][];
            for (var i = 0; i < rows.Count; i++)
            {
                result[i] = new ICellDimension[cols.Count];
            }

            foreach (var cell in cells)
            {
                var width = cols.Skip(cell.Col).Take(cell.ColSpan).Sum();
                var height = rows.Skip(cell.Row).Take(cell.RowSpan).Sum();
                var top = rotate && cell.RowSpan != 0 ? rowsOffset[cell.Row + cell.RowSpan - 1] : rowsOffset[cell.Row];
                var left = rotate && cell.ColSpan != 0 ? colsOffset[cell.Col + cell.ColSpan - 1] : colsOffset[cell.Col];
                result[cell.Row][cell.Col] = new CellDimension(width, height, top, left);
            }

            return result;
        }

        /// <summary>
        /// Gives a running sum of the sizes, starting at the margin in pixels, rounded up.
        /// Unrotated, sizes [100, 50, 80] with a 2 mm margin give [24, 124, 174]. Rotated, the
        /// order is mirrored so the last entry sits at the margin: [154, 104, 24]. The list must
        /// not be empty.
        /// </summary>
        private static int[] CalculateOffset(IList<int> data, decimal marginInMm, bool rotate)
        {
            var result = new int[data.Count];
            if (rotate)
            {
                result[result.Length - 1] = (int)Math.Ceiling(marginInMm * new decimal(12));
                for (var i = result.Length - 2; i >= 0; i--)
                {
                    result[i] = result[i + 1] + data[i + 1];
                }
            }
            else
            {
                result[0] = (int)Math.Ceiling(marginInMm * new decimal(12));
                for (var i = 1; i < result.Length; i++)
                {
                    result[i] = result[i - 1] + data[i - 1];
                }
            }
            return result;
        }

        /// <summary>
        /// A width of 0 selects sizes measured from content, which also rewrite the column
        /// percentages; any other width is split by the percentages.
        /// </summary>
        private IList<int> CalculateColumnsSize(IList<IGridComponentSettings> cells, IList<TextModel> markerData,
                                                decimal width, decimal marginLeftInMm, IList<decimal> columns)
        {
            return width == 0
                       ? _markerGridSizesCalculator.CalculateAutoColumnsSize(cells, markerData, columns.Count, columns)
                       : _markerGridSizesCalculator.CalculateColumnsSize(width, marginLeftInMm, columns);
        }

        private IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows)
        {
            return _markerGridSizesCalculator.CalculateRowsSize(height, marginTopInMm, rows);
        }
    }
}
