/*
 * Builds two matrices that describe the frame line drawn on each cell boundary of a grid. The
 * vertical matrix holds one entry per column boundary per row, and the horizontal matrix holds one
 * entry per row boundary per column. Both start filled with Undefined, and cells are applied
 * largest area first. An edge style is written only into a slot that is still Undefined, so the
 * first and larger cell to reach a shared boundary keeps its style. Boundaries inside a spanning
 * cell are forced to None whatever they held before, and the two helpers mirror each other with
 * rows and columns swapped.
 */
using Ralsalor.Core.MarkerComponents;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class FrameMatrixBuilder : IFrameMatrixBuilder
    {
        public FrameLine[][] CreateVerticalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber)
        {
            // There is one more boundary than there are columns, so 3 columns give boundaries 0..3
            // and a cell at Col can write both Col and Col+1.
            var frameMatrix = new FrameLine[columnsNumber + 1][];

            for (int i = 0; i < columnsNumber + 1; i++)
            {
                // Every slot starts as Undefined so that the "first writer wins" checks below can
                // tell an untouched boundary from a styled one.
                frameMatrix[i] = new FrameLine[rowsNumber].Select(e => FrameLine.Undefined).ToArray();
            }

            // Sorting by ColSpan*RowSpan puts a 2x2 cell (area 4) before 1x1 cells, so its styles
            // claim shared boundaries first. ToList fixes the order before iterating.
            foreach (var cell in cells.OrderByDescending(e => e.ColSpan * e.RowSpan).ToList())
            {
                addFrameVerticalLine(frameMatrix, cell);
            }
            return frameMatrix;
        }

        /// <summary>
        /// The cell must fit the matrix: Col+1 and Col+ColSpan-1 up to the column count and
        /// Row+RowSpan-1 below the row count, otherwise an IndexOutOfRangeException is thrown. Any
        /// FrameLeft or FrameRight other than Solid becomes Dotted.
        /// </summary>
        private static void addFrameVerticalLine(FrameLine[][] frameMatrix, IGridComponentSettings settings)
        {
            if (frameMatrix[settings.Col][settings.Row] == FrameLine.Undefined)
            {
                frameMatrix[settings.Col][settings.Row] = settings.FrameLeft == FrameLeft.Solid ? FrameLine.Solid : FrameLine.Dotted;
            }

            if (settings.ColSpan > 1)
            {
                for (int i = 0; i < settings.RowSpan; i++)
                {
                    for (int j = 1; j < settings.ColSpan; j++)
                    {
                        // This is set unconditionally, so interior lines of a merged cell stay
                        // hidden. Example: Col 1, ColSpan 3, RowSpan 2 clears boundaries 2 and 3
                        // in rows Row and Row+1.
                        frameMatrix[settings.Col + j][settings.Row + i] = FrameLine.None;
                    }
                }
            }

            if (frameMatrix[settings.Col + 1][settings.Row] == FrameLine.Undefined)
            {
                frameMatrix[settings.Col + 1][settings.Row] = settings.FrameRight == FrameRight.Solid ? FrameLine.Solid : FrameLine.Dotted;
            }
        }

        public FrameLine[][] CreateHorizontalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber)
        {
            // This mirrors the vertical case: rowsNumber+1 horizontal boundaries, each with one
            // entry per column.
            var frameMatrix = new FrameLine[rowsNumber + 1][];

            for (int i = 0; i < rowsNumber + 1; i++)
            {
                frameMatrix[i] = new FrameLine[columnsNumber].
                    Select(e => FrameLine.Undefined).ToArray();
            }

            foreach (var cell in cells.OrderByDescending(e => e.ColSpan * e.RowSpan).ToList())
            {
                addFrameHorizontalLine(frameMatrix, cell);
            }
            return frameMatrix;
        }

        private static void addFrameHorizontalLine(FrameLine[][] frameMatrix, IGridComponentSettings settings)
        {
            if (frameMatrix[settings.Row][settings.Col] == FrameLine.Undefined)
            {
                frameMatrix[settings.Row][settings.Col] = settings.FrameTop == FrameTop.Solid ? FrameLine.Solid : FrameLine.Dotted;
            }

            if (settings.RowSpan > 1)
            {
                for (int i = 0; i < settings.ColSpan; i++)
                {
                    for (int j = 1; j < settings.RowSpan; j++)
                    {
                        frameMatrix[settings.Row + j][settings.Col + i] = FrameLine.None;
                    }
                }
            }

            if (frameMatrix[settings.Row + 1][settings.Col] == FrameLine.Undefined)
            {
                frameMatrix[settings.Row + 1][settings.Col] = settings.FrameBottom == FrameBottom.Solid ? FrameLine.Solid : FrameLine.Dotted;
            }
        }
    }
}
