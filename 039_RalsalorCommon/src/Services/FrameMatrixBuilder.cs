/*
 * Builds the matrices of frame lines around the cells of a grid. The vertical matrix holds one
 * entry per column boundary and row, and the horizontal matrix holds one entry per row boundary
 * and column. Cells are applied from largest area to smallest, and a line slot is written only
 * while it is still None. Where two cells share a boundary, the cell applied first decides its
 * style. Any slot that no cell writes stays None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class FrameMatrixBuilder : IFrameMatrixBuilder
    {
        public IFrameLineModel[][] CreateVerticalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber)
        {
            // There are columnsNumber + 1 boundaries: one before the first column and one after
            // each column.
            var result = new Models.IFrameLineModel[columnsNumber + 1][];
            for (var i = 0; i < columnsNumber + 1; i++)
            {
                result[i] = Enumerable.Range(0, rowsNumber)
                    .Select(x => new FrameLineModel(FrameLine.None)).Cast<Models.IFrameLineModel>().ToArray();
            }

            // Largest cells go first. OrderByDescending is stable, so cells of equal area keep
            // their input order.
            var orderedTextBoxes = cells.OrderByDescending(x => x.ColSpan*x.RowSpan).ToList();

            foreach (var component in orderedTextBoxes)
            {
                CreateVerticalLineForTextBox(result, component);
            }

            return result;
        }

        /// <summary>
        /// Requires Col + ColSpan to be within columnsNumber, otherwise indexing throws. Any line
        /// type other than Solid becomes Gap.
        /// </summary>
        private static void CreateVerticalLineForTextBox(Models.IFrameLineModel[][] result, IGridComponentSettings cellSettings)
        {
            if (result[cellSettings.Col][cellSettings.Row].Line == FrameLine.None)
            {
                result[cellSettings.Col][cellSettings.Row].Line = cellSettings.CellFeatures.Left.Type == FrameLineType.Solid ? FrameLine.Solid : FrameLine.Gap;
                result[cellSettings.Col][cellSettings.Row].Thickness = cellSettings.CellFeatures.Left.Thickness;
            }

            // Boundaries inside a merged cell are marked Unreachable whatever they held before, so
            // no other cell can draw a line through it.
            if (cellSettings.ColSpan > 1)
            {
                for (var i = 0; i < cellSettings.RowSpan; i++)
                {
                    for (var col = 1; col < cellSettings.ColSpan; col++)
                    {
                        result[cellSettings.Col + col][cellSettings.Row + i].Line = FrameLine.Unreachable;
                    }
                }
            }

            // For two single cells side by side, the first one writes boundary 1 from its Right
            // feature. The second then finds boundary 1 taken and writes only boundary 2. When
            // ColSpan > 1, boundary Col + 1 was just marked Unreachable, so this step writes
            // nothing.
            if (result[cellSettings.Col + 1][cellSettings.Row].Line == FrameLine.None)
            {
                result[cellSettings.Col + 1][cellSettings.Row].Line = cellSettings.CellFeatures.Right.Type == FrameLineType.Solid ? FrameLine.Solid : FrameLine.Gap;
                result[cellSettings.Col + 1][cellSettings.Row].Thickness = cellSettings.CellFeatures.Right.Thickness;
            }
        }

        /// <summary>
        /// Mirrors CreateVerticalLinesMatrix with rows and columns swapped, using the Top and
        /// Bottom features of each cell.
        /// </summary>
        public IFrameLineModel[][] CreateHorizontalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber)
        {
            var result = new Models.IFrameLineModel[rowsNumber + 1][];
            for (var i = 0; i < rowsNumber + 1; i++)
            {
                result[i] = Enumerable.Range(0, columnsNumber)
                    .Select(x => new FrameLineModel(FrameLine.None))
                    .Cast<Models.IFrameLineModel>()
                    .ToArray();
            }

            var orderedTextBoxes = cells.OrderByDescending(x => x.ColSpan * x.RowSpan).ToList();

            foreach (var component in orderedTextBoxes)
            {
                CreateHorizontalLineForTextBox(result, component);
            }

            return result;
        }

        private static void CreateHorizontalLineForTextBox(Models.IFrameLineModel[][] result, IGridComponentSettings cellSettings)
        {
            if (result[cellSettings.Row][cellSettings.Col].Line == FrameLine.None)
            {
                result[cellSettings.Row][cellSettings.Col].Line = cellSettings.CellFeatures.Top.Type == FrameLineType.Solid ? FrameLine.Solid : FrameLine.Gap;
                result[cellSettings.Row][cellSettings.Col].Thickness = cellSettings.CellFeatures.Top.Thickness;
            }

            // Boundaries between the spanned rows of a merged cell become Unreachable for every
            // column it covers.
            if (cellSettings.RowSpan > 1)
            {
                for (var i = 0; i < cellSettings.ColSpan; i++)
                {
                    for (var row = 1; row < cellSettings.RowSpan; row++)
                    {
                        result[cellSettings.Row + row][cellSettings.Col + i].Line = FrameLine.Unreachable;
                    }
                }
            }

            if (result[cellSettings.Row + 1][cellSettings.Col].Line == FrameLine.None)
            {
                result[cellSettings.Row + 1][cellSettings.Col].Line = cellSettings.CellFeatures.Bottom.Type == FrameLineType.Solid ? FrameLine.Solid : FrameLine.Gap;
                result[cellSettings.Row + 1][cellSettings.Col].Thickness = cellSettings.CellFeatures.Bottom.Thickness;
            }
        }
    }
}
