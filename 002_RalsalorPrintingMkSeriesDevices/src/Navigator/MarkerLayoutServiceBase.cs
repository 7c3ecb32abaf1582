/*
 * Edits the grid layout of a marker design. A single frame component holds row and column sizes as
 * percentages of the printable area, and the Back area uses separate lists on a double-sided
 * frame. Grid cells carry their own row, column, spans, area, locus and border flags. Each public
 * operation first finds the frame and picks the area's size list, then checks indexes and
 * rebalances the percentages so they still total 100. It then moves, resizes, adds or removes
 * cells in the shared components list. A cell whose spans are set to zero is covered by a merged
 * neighbour.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    /// <summary>
    /// Media support checks, margin changes and marker length changes are left to derived classes;
    /// the grid editing operations are virtual and shared.
    /// </summary>
    public abstract class MarkerLayoutServiceBase : IMarkerLayoutService
    {
        /// <summary>
        /// Used only when a row or column is added, to create the new text box cells.
        /// </summary>
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        public abstract bool IsSupported(string mediaTypeCode);
        public abstract void ChangeMargin(IList<IComponentSettings> components, decimal height, decimal leftInMm,
            decimal topInMm);
        public abstract void ChangeMarkerLength(IList<IComponentSettings> components, decimal height,
            decimal lengthInMm);

        protected MarkerLayoutServiceBase(IMarkerSettingsFactory markerSettingsFactory)
        {
            _markerSettingsFactory = markerSettingsFactory;
        }

        /// <summary>
        /// Runs after a row removal, once the rows below have shifted up. It lines up the border
        /// between the cell now at row index and the cell above it in the same column. If either of
        /// the two edges had a frame, both get one; otherwise neither does.
        /// </summary>
        internal static void FixRowFrame(IEnumerable<IComponentSettings> components, int index,
            IList<IGridComponentSettings> cells)
        {
            components.OfType<IGridComponentSettings>().Where(x => x.Row == index && cells.Contains(x)).ForEach(x =>
            {
                // Row 0 has no cell above it, so there is nothing to match and the cell is
                // skipped.
                var prev = cells.SingleOrDefault(prev => prev.Col == x.Col && prev.Row == index - 1);
                if (prev == null) return;
                var hasFrame = prev.FrameBottom == FrameBottom.Frame || x.FrameTop == FrameTop.Frame;
                prev.FrameBottom = hasFrame ? FrameBottom.Frame : FrameBottom.NoFrame;
                x.FrameTop = hasFrame ? FrameTop.Frame : FrameTop.NoFrame;
            });
        }

        /// <summary>
        /// Throws unless the components hold exactly one frame, so every operation below needs
        /// exactly one frame in the list.
        /// </summary>
        internal static IFrameSettings ExtractFrameSettings(IEnumerable<IComponentSettings> components)
        {
            return components.OfType<IFrameSettings>().Single();
        }

        /// <summary>
        /// Creates the cell for a new column at one row. The caller must already have shifted the
        /// existing cells at or right of columnIndex. The new cell takes its locus and side borders
        /// from the base column in the same row.
        /// </summary>
        internal IGridComponentSettings AddColumnCell(int columnIndex, IList<IGridComponentSettings> cells, int rowIndex,
            int baseIndex, bool useRight, int area)
        {
            var rowspan = 1;
            var colspan = 1;
            // Looks for a merged cell that starts left of the new column and reaches past it, such
            // as Col 1 with ColSpan 3 when a column is inserted at 2. If that cell starts in this
            // row it grows by one column. Either way the new cell gets zero spans, so it stays
            // covered. SingleOrDefault throws if two cells match.
            var area1 = cells.SingleOrDefault(x => x.Col < columnIndex && x.Col + x.ColSpan > columnIndex
                                                   && x.Row <= rowIndex && x.Row + x.RowSpan > rowIndex);
            if (area1 != null)
            {
                if (area1.Row == rowIndex)
                    area1.ColSpan++;
                rowspan = 0;
                colspan = 0;
            }
            // Throws if the base column has no cell in this row.
            var @base = cells.Single(x => x.Col == baseIndex && x.Row == rowIndex);
            var textBox = _markerSettingsFactory.CreateTextBoxSettingsFor(Guid.NewGuid(), rowIndex, columnIndex, colspan,
                rowspan);
            textBox.Area = area;
            textBox.Locus = @base.Locus;
            // Both side borders of the new cell copy a single edge of the base cell: its right
            // edge, or its left edge when the column goes in at position 0.
            var hasFrame = useRight ? @base.FrameRight == FrameRight.Frame : @base.FrameLeft == FrameLeft.Frame;
            textBox.FrameLeft = hasFrame ? FrameLeft.Frame : FrameLeft.NoFrame;
            textBox.FrameRight = hasFrame ? FrameRight.Frame : FrameRight.NoFrame;
            return textBox;
        }

        /// <summary>
        /// Mirror of AddColumnCell for a new row: it extends a merged cell that crosses the new
        /// row, copies the locus, and sets the top and bottom borders from the base row.
        /// </summary>
        internal IGridComponentSettings AddRowCell(int rowIndex, IList<IGridComponentSettings> cells, int colIndex,
            int baseIndex, bool useBottom, int area)
        {
            var rowspan = 1;
            var colspan = 1;
            var area1 = cells.SingleOrDefault(x => x.Row < rowIndex && x.Row + x.RowSpan > rowIndex
                                                   && x.Col <= colIndex && x.Col + x.ColSpan > colIndex);
            if (area1 != null)
            {
                if (area1.Col == colIndex)
                    area1.RowSpan++;
                rowspan = 0;
                colspan = 0;
            }
            var textBox = _markerSettingsFactory.CreateTextBoxSettingsFor(Guid.NewGuid(), rowIndex, colIndex, rowspan,
                colspan);
            textBox.Area = area;
            var @base = cells.Single(x => x.Row == baseIndex && x.Col == colIndex);
            textBox.Locus = @base.Locus;
            var hasFrame = useBottom ? @base.FrameBottom == FrameBottom.Frame : @base.FrameTop == FrameTop.Frame;
            textBox.FrameTop = hasFrame ? FrameTop.Frame : FrameTop.NoFrame;
            textBox.FrameBottom = hasFrame ? FrameBottom.Frame : FrameBottom.NoFrame;
            return textBox;
        }

        /// <summary>
        /// For the Back area this returns null when the frame is not a double-sided frame. For any
        /// other area it returns the frame's own list, which callers then change in place.
        /// </summary>
        internal static IList<decimal> GetFrameColumns(int area, IFrameSettings frame)
        {
            IList<decimal> columns = frame.Columns;
            if (area == MarkerArea.Back)
                columns = (frame as IDoubleSideFrameSettings)?.BackColumns;
            return columns;
        }

        internal static IList<decimal> GetFrameRows(int area, IFrameSettings frame)
        {
            IList<decimal> rows = frame.Rows;
            if (area == MarkerArea.Back)
                rows = (frame as IDoubleSideFrameSettings)?.BackRows;
            return rows;
        }

        /// <summary>
        /// Accepts 0 to max minus 1. Callers pass Count minus 1 when they also need index plus 1,
        /// and Count plus 1 when an insert position may equal Count.
        /// </summary>
        internal static void ValidateRange(int index, int max)
        {
            if (index >= 0 && index < max) return;
            string message = string.Format(CultureInfo.InvariantCulture, "Index {0} should be from 0 to {1}", index,
                max - 1);
            throw new ArgumentOutOfRangeException("index", message);
        }

        /// <summary>
        /// Mirror of FixRowFrame for columns: it lines up the left and right borders between the
        /// cell now at column index and its left neighbour.
        /// </summary>
        internal static void FixColumnFrame(IEnumerable<IComponentSettings> components, int index,
            IList<IGridComponentSettings> cells)
        {
            components.OfType<IGridComponentSettings>().Where(x => x.Col == index && cells.Contains(x)).ForEach(x =>
            {
                var prev = cells.SingleOrDefault(prev => prev.Row == x.Row && prev.Col == index - 1);
                if (prev == null) return;
                var hasFrame = prev.FrameRight == FrameRight.Frame || x.FrameLeft == FrameLeft.Frame;
                prev.FrameRight = hasFrame ? FrameRight.Frame : FrameRight.NoFrame;
                x.FrameLeft = hasFrame ? FrameLeft.Frame : FrameLeft.NoFrame;
            });
        }

        /// <summary>
        /// Limits a resize step so that neither neighbour of a boundary ends up below a minimum
        /// size. item1 grows by sizePercentages and item2 shrinks by it.
        /// </summary>
        internal static decimal NormalizeSize(decimal sizePercentages, decimal areaSizeMm, decimal item1Percentages,
            decimal item2Percentages)
        {
            var smallerRowSizePercentages = Math.Min(item1Percentages + sizePercentages,
                item2Percentages - sizePercentages);
            // 200 divided by the area size in mm is 2 mm expressed as a percentage, so a 50 mm
            // area gives a minimum of 4.0.
            var minSizeInPercentages = Math.Round(new decimal(200)/areaSizeMm, 1);
            // Example with area 50 mm, item1 10, item2 6 and size +3: the smaller result is
            // min(13, 3) = 3, below 4, so delta is 1 and the method returns 2, which leaves item2
            // at exactly 4.
            if (smallerRowSizePercentages >= minSizeInPercentages)
                return sizePercentages;
            var delta = minSizeInPercentages - smallerRowSizePercentages;
            // If keeping the minimum would mean moving past the starting point, the step is
            // cancelled instead of reversed.
            if (delta > Math.Abs(sizePercentages)) return decimal.Zero;
            return sizePercentages > decimal.Zero ? sizePercentages - delta : sizePercentages + delta;
        }

        /// <summary>
        /// Builds a separate list, so removing a cell from components later leaves it in this list.
        /// </summary>
        internal static IList<IGridComponentSettings> ExtractCells(IEnumerable<IComponentSettings> components, int area)
        {
            return components.OfType<IGridComponentSettings>().Where(x => x.Area == area).ToList();
        }

        /// <summary>
        /// Collects every row in the area that holds a cell sharing a locus with any cell in the
        /// given row. Add and remove use this group to share out the row heights.
        /// </summary>
        private static List<int> GetRowsWithMatchingLocus(IList<IComponentSettings> components, int index, int area)
        {
            var rows = components.OfType<IGridComponentSettings>().Where(x => x.Row == index && x.Area == area);
            var locus = rows.Select(x => x.Locus);
            return
                components.OfType<IGridComponentSettings>().Where(x => locus.Contains(x.Locus) && x.Area == area)
                    .Select(x => x.Row)
                    .Distinct().ToList();
        }

        /// <summary>
        /// Same lookup for columns. When the column holds more than two distinct loci, the lowest
        /// and highest are dropped before matching.
        /// </summary>
        private static List<int> GetColumnsWithMatchingLocus(IList<IComponentSettings> components, int index, int area)
        {
            var cols = components.OfType<IGridComponentSettings>().Where(x => x.Col == index && x.Area == area);
            var locus = cols.Select(x => x.Locus).Distinct().ToList();
            if (locus.Count > 2)
            {
                locus.Remove(locus.Min());
                locus.Remove(locus.Max());
            }
            return
                components.OfType<IGridComponentSettings>().Where(x => locus.Contains(x.Locus) && x.Area == area)
                    .Select(x => x.Col)
                    .Distinct().ToList();
        }

        /// <summary>
        /// Moves the boundary between row index and row index plus 1 by size percent, limited by
        /// NormalizeSize.
        /// </summary>
        public virtual void ChangeRowSize(IList<IComponentSettings> components, decimal height, int index, int area,
            decimal size)
        {
            var frame = ExtractFrameSettings(components);
            IList<decimal> rows = GetFrameRows(area, frame);
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            // Count minus 1 makes sure row index plus 1 exists.
            ValidateRange(index, rows.Count - 1);
            var upperRowLocus = cells.Where(x => x.Row == index).Select(x => x.Locus).Distinct().ToList();
            var lowerRowLocus =
                cells.Where(x => x.Row == index + 1).Select(x => x.Locus).Distinct().ToList();
            // Only resizes when both rows hold exactly the same set of loci. Otherwise it returns
            // without changes.
            if (lowerRowLocus.Count != upperRowLocus.Count || lowerRowLocus.Any(x => !upperRowLocus.Contains(x)))
                return;
            // The usable height is the marker height minus the top margin, counted twice for both
            // sides.
            var @delta = NormalizeSize(size, height - 2*frame.MarginTopInMm, rows[index], rows[index + 1]);
            // One row gains what the other loses, so the total stays at 100.
            rows[index] += @delta;
            rows[index + 1] -= @delta;
        }

        /// <summary>
        /// Column version of ChangeRowSize, using the frame width minus the left margin on both
        /// sides as the area size.
        /// </summary>
        public virtual void ChangeColumnSize(IList<IComponentSettings> components, decimal height, int index, int area,
            decimal size)
        {
            var frame = ExtractFrameSettings(components);
            IList<decimal> cols = GetFrameColumns(area, frame);
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            ValidateRange(index, cols.Count - 1);
            var leftColLocus = cells.Where(x => x.Col == index).Select(x => x.Locus).Distinct().ToList();
            var rightColLocus =
                cells.Where(x => x.Col == index + 1).Select(x => x.Locus).Distinct().ToList();
            if (leftColLocus.Count != rightColLocus.Count || leftColLocus.Any(x => !rightColLocus.Contains(x)))
                return;
            var @delta = NormalizeSize(size, frame.Width - 2*frame.MarginLeftInMm, cols[index], cols[index + 1]);
            cols[index] += @delta;
            cols[index + 1] -= @delta;
        }

        /// <summary>
        /// Deletes a row and gives its height to the other rows in its locus group. It does nothing
        /// when that group holds only this row.
        /// </summary>
        public virtual void RemoveRow(IList<IComponentSettings> components, decimal height, int index, int area)
        {
            var frame = ExtractFrameSettings(components);
            IList<decimal> rows = GetFrameRows(area, frame);
            var matchingRows = GetRowsWithMatchingLocus(components, index, area);
            if(matchingRows.Count == 1)
                return;
            decimal totalHeight = 0;
            foreach (var row in matchingRows)
            {
                totalHeight += rows[row];
            }
            // The locus group is built before this check, so for a row with no cells the empty
            // group passes the count test above and this line then throws.
            ValidateRange(index, rows.Count);
            // Only the Front area is counted in RowsNumber.
            if (area == MarkerArea.Front)
                frame.RowsNumber--;
            decimal oldRowSize = rows[index];
            matchingRows.Remove(index);
            foreach (var updateRowIndex in matchingRows)
            {
                // Scales the remaining rows of the group so they keep the group's total. For
                // example, with rows 30, 20 and 10 (total 60), removing the 10 gives 30*60/50 = 36
                // and 20*60/50 = 24.
                rows[updateRowIndex] = Math.Round(rows[updateRowIndex]*totalHeight/(totalHeight - oldRowSize), 1);
            }
            rows.RemoveAt(index);
            var sum = rows.Sum();
            // Adds the rounding remainder to the last row so the percentages total exactly 100.
            rows[rows.Count - 1] += 100 - sum;
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            // A merged cell that starts in the removed row passes its leftover span to the covered
            // cell directly below, which becomes the new top-left cell of the merge.
            foreach (var box in cells.Where(x => x.Row == index && x.RowSpan > 1).ToList())
            {
                var textBox = cells.Single(x => x.Row == index + 1 && x.Col == box.Col);
                textBox.RowSpan = box.RowSpan - 1;
                textBox.ColSpan = box.ColSpan;
                box.RowSpan = 1;
            }
            // Merged cells that start above and reach through the removed row lose one row of
            // span.
            foreach (var x in cells.Where(x => x.Row < index && x.Row + x.RowSpan > index))
            {
                x.RowSpan--;
            }
            // Removed from components only; cells still holds them with Row equal to index, which
            // is why the shift below skips them.
            foreach (var component in cells.Where(x => x.Row == index))
            {
                components.Remove(component);
            }
            cells.Where(x => x.Row > index).ForEach(x => x.Row--);
            // Must run after the shift, so that the cells at row index are the ones that moved up.
            FixRowFrame(components, index, cells);
        }

        /// <summary>
        /// Column version of RemoveRow, using the column locus group, ColumnsNumber and the left
        /// and right borders.
        /// </summary>
        public virtual void RemoveColumn(IList<IComponentSettings> components, decimal height, int index, int area)
        {
            var frame = ExtractFrameSettings(components);
            IList<decimal> cols = GetFrameColumns(area, frame);
            var matchingCols = GetColumnsWithMatchingLocus(components, index, area);
            if (matchingCols.Count == 1)
                return;
            decimal totalWidth = 0;
            foreach (var col in matchingCols)
            {
                totalWidth += cols[col];
            }
            ValidateRange(index, cols.Count);
            if (area == MarkerArea.Front)
                frame.ColumnsNumber--;
            decimal oldColSize = cols[index];
            matchingCols.Remove(index);
            foreach (var updateColIndex in matchingCols)
            {
                cols[updateColIndex] = Math.Round(cols[updateColIndex]*totalWidth/(totalWidth - oldColSize), 1);
            }
            cols.RemoveAt(index);
            var sum = cols.Sum();
            cols[cols.Count - 1] += 100 - sum;
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            foreach (var box in cells.Where(x => x.Col == index && x.ColSpan > 1).ToList())
            {
                var textBox = cells.Single(x => x.Col == index + 1 && x.Row == box.Row);
                textBox.ColSpan = box.ColSpan - 1;
                textBox.RowSpan = box.RowSpan;
                box.ColSpan = 1;
            }
            foreach (var x in cells.Where(x => x.Col < index && x.Col + x.ColSpan > index))
            {
                x.ColSpan--;
            }
            foreach (var component in cells.Where(x => x.Col == index))
            {
                components.Remove(component);
            }
            cells.Where(x => x.Col > index).ForEach(x => x.Col--);
            FixColumnFrame(components, index, cells);
        }

        /// <summary>
        /// Inserts a row before the given row when placement is 0, or after it when placement is 1,
        /// and makes room for it inside the row's locus group.
        /// </summary>
        public virtual void AddRow(IList<IComponentSettings> components, decimal height, int index, int area,
            int placement)
        {
            int updatedIndex = index + placement;
            var frame = ExtractFrameSettings(components);
            IList<decimal> rows = GetFrameRows(area, frame);
            IList<decimal> cols = GetFrameColumns(area, frame);
            var matchingRows = GetRowsWithMatchingLocus(components, index, area);
            ValidateRange(updatedIndex, rows.Count + 1);
            decimal totalHeight = 0;
            foreach (var upRow in matchingRows)
            {
                totalHeight += rows[upRow];
            }
            // The new row gets an equal share of the group's height, and the group's rows shrink
            // to make room. For example, rows 40 and 20 (total 60) give a new row of 20, with the
            // others at 26.7 and 13.3.
            var newRowHeight = Math.Round(totalHeight/(matchingRows.Count + 1), 1);
            foreach (var downRow in matchingRows)
            {
                rows[downRow] = Math.Round(rows[downRow]*(totalHeight - newRowHeight)/totalHeight, 1);
            }
            if (area == MarkerArea.Front)
                frame.RowsNumber++;
            rows.Insert(updatedIndex, newRowHeight);
            var sum = rows.Sum();
            // Puts the rounding remainder on the last row so the total is 100 again.
            rows[rows.Count - 1] += 100 - sum;
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            // Shifts the existing cells before the new ones are created, so AddRowCell sees the
            // new row position as empty.
            cells.Where(x => x.Row >= updatedIndex).ForEach(x => x.Row++);
            // The new cells copy the bottom border of the base row, or its top border when
            // inserting at row 0.
            var useBottom = updatedIndex > 0;
            // Points at the original row: after an insert before it, that row has moved to index
            // plus 1.
            var selIndex = placement == 0 ? index + 1 : index;
            // Adds one new cell for each column in the area.
            for (int i = 0; i < cols.Count; i++)
            {
                components.Add(AddRowCell(updatedIndex, cells, i, selIndex, useBottom, area));
            }
        }

        /// <summary>
        /// Column version of AddRow, adding one cell for each row through AddColumnCell.
        /// </summary>
        public virtual void AddColumn(IList<IComponentSettings> components, decimal height, int index, int area,
            int placement)
        {
            int updatedIndex = index + placement;
            var frame = ExtractFrameSettings(components);
            IList<decimal> rows = GetFrameRows(area, frame);
            IList<decimal> cols = GetFrameColumns(area, frame);
            var matchingCols = GetColumnsWithMatchingLocus(components, index, area);
            ValidateRange(updatedIndex, cols.Count + 1);
            decimal totalWidth = 0;
            foreach (var upCol in matchingCols)
            {
                totalWidth += cols[upCol];
            }
            var newColWidth = Math.Round(totalWidth/(matchingCols.Count + 1), 1);
            foreach (var downCol in matchingCols)
            {
                cols[downCol] = Math.Round(cols[downCol]*(totalWidth - newColWidth)/totalWidth, 1);
            }
            if (area == MarkerArea.Front)
                frame.ColumnsNumber++;
            cols.Insert(updatedIndex, newColWidth);
            var sum = cols.Sum();
            cols[cols.Count - 1] += 100 - sum;
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            cells.Where(x => x.Col >= updatedIndex).ForEach(x => x.Col++);
            var useRight = updatedIndex > 0;
            var selIndex = placement == 0 ? index + 1 : index;
            for (int c = 0; c < rows.Count; c++)
            {
                components.Add(AddColumnCell(updatedIndex, cells, c, selIndex, useRight, area));
            }
        }

        /// <summary>
        /// Merges the rectangle that starts at the given cell into that cell. Only cells sharing
        /// its locus are covered, and cells with another locus inside the rectangle are left alone.
        /// </summary>
        public virtual void MergeArea(IList<IComponentSettings> components, decimal height, int rowIndex, int rowSpan,
            int colIndex, int colSpan, int area)
        {
            var frame = ExtractFrameSettings(components);
            var cols = GetFrameColumns(area, frame);
            IList<decimal> rows = GetFrameRows(area, frame);
            var colsCount = cols.Count;
            var rowsCount = rows.Count;
            // The span may reach the last column but not beyond it, so colIndex plus colSpan may
            // equal the column count.
            if (colIndex < 0 || colIndex + colSpan > colsCount)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Index {0} with span {2} should be from 0 to {1}", colIndex, colsCount - 1, colSpan);
                throw new ArgumentOutOfRangeException("colIndex", message);
            }
            if (rowIndex < 0 || rowIndex + rowSpan > rowsCount)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Index {0} with span {2} should be from 0 to {1}", rowIndex, rowsCount - 1, rowSpan);
                throw new ArgumentOutOfRangeException("rowIndex", message);
            }
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            // Throws if no cell sits exactly at the top-left corner.
            var box = cells.Single(x => x.Row == rowIndex && x.Col == colIndex);
            var matchingBoxes = cells
                .Where(
                    x =>
                        x.Row >= rowIndex && x.Row < rowIndex + rowSpan && x.Col >= colIndex && x.Col < colIndex + colSpan
                        && x.Locus == box.Locus).ToList();
            // If the top-left cell is the only one with its locus in the rectangle, nothing
            // changes.
            if (matchingBoxes.All(x => x.Equals(box))) return;
            // The top-left cell is in this list too, so it is zeroed first and then given the full
            // spans below.
            matchingBoxes.ForEach(x =>
            {
                x.ColSpan = 0;
                x.RowSpan = 0;
            });
            box.RowSpan = rowSpan;
            box.ColSpan = colSpan;
        }

        /// <summary>
        /// Undoes a merge by resetting every cell under the given cell's spans that shares its
        /// locus to a single 1 by 1 cell.
        /// </summary>
        public virtual void SplitArea(IList<IComponentSettings> components, decimal height, int rowIndex, int colIndex, int area)
        {
            var frame = ExtractFrameSettings(components);
            var cols = GetFrameColumns(area, frame);
            IList<decimal> rows = GetFrameRows(area, frame);
            var colsCount = cols.Count;
            var rowsCount = rows.Count;
            if (colIndex < 0 || colIndex >= colsCount)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Index {0} should be from 0 to {1}", colIndex, colsCount - 1);
                throw new ArgumentOutOfRangeException("colIndex", message);
            }
            if (rowIndex < 0 || rowIndex >= rowsCount)
            {
                string message = string.Format(CultureInfo.InvariantCulture,
                    "Index {0} should be from 0 to {1}", rowIndex, rowsCount - 1);
                throw new ArgumentOutOfRangeException("rowIndex", message);
            }
            IList<IGridComponentSettings> cells = ExtractCells(components, area);
            var box = cells.Single(x => x.Row == rowIndex && x.Col == colIndex);
            // For a covered cell with zero spans this rectangle is empty, so splitting it has no
            // effect; the split must target the top-left cell of the merge.
            var matchingBoxes = cells
                .Where(
                    x =>
                        x.Row >= rowIndex && x.Row < rowIndex + box.RowSpan && x.Col >= colIndex &&
                        x.Col < colIndex + box.ColSpan
                        && x.Locus == box.Locus).ToList();
            matchingBoxes.ForEach(x =>
            {
                x.ColSpan = 1;
                x.RowSpan = 1;
            });
        }
    }
}
