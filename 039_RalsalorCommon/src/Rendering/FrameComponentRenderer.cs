/*
 * Draws the frame lines of a grid component. Two matrices from the matrix builder describe the
 * horizontal line segments per row and the vertical segments per column. Horizontal lines are
 * drawn first, each segment spanning one column at the running top offset. Vertical lines are
 * drawn next, each segment spanning one row and stretched at both ends by half the thickness of
 * the thicker horizontal segment meeting it there, so corners close. Thicknesses are in
 * millimetres and converted with the resolution's factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class FrameComponentRenderer : IFrameComponentRenderer
    {
        private readonly IFrameMatrixBuilder _frameMatrixBuilder;
        private readonly IOuterFrameOffsetCalculator _outerFrameOffsetCalculator;
        /// <summary>
        /// Used when a solid segment has no thickness of its own.
        /// </summary>
        private static readonly decimal DefaultLineThicknessInMillimeters = 0.25m;

        /// <summary>
        /// Stands in for a missing horizontal neighbour at the outer left or right edge, so it adds
        /// no extension.
        /// </summary>
        private static readonly IFrameLineModel ZeroLine =
            new FrameLineModel(FrameLine.None, 0m);

        public FrameComponentRenderer(IFrameMatrixBuilder frameMatrixBuilder,
            IOuterFrameOffsetCalculator outerFrameOffsetCalculator)
        {
            _frameMatrixBuilder = frameMatrixBuilder;
            _outerFrameOffsetCalculator = outerFrameOffsetCalculator;
        }

        public void Render(IGraphicsWrapper graphics,
            IList<IGridComponentSettings> settings,
            IMarkerGridDimension gridDimension,
            int area,
            IResolution resolution)
        {
            var rowCount = gridDimension.RowsDimension.Count;
            var columnCount = gridDimension.ColumnsDimension.Count;

            var horizontalMatrix = _frameMatrixBuilder.CreateHorizontalLinesMatrix(settings, rowCount, columnCount);
            var verticalMatrix = _frameMatrixBuilder.CreateVerticalLinesMatrix(settings, rowCount, columnCount);

            var offset = _outerFrameOffsetCalculator.CalculateFor(settings, area, resolution);

            var rowsDimension = new List<int>(gridDimension.RowsDimension);
            var columnsDimension = new List<int>(gridDimension.ColumnsDimension);

            rowsDimension[0] += (int) offset.Top;
            rowsDimension[rowsDimension.Count - 1] += (int) offset.Bottom;

            columnsDimension[0] += (int) offset.Left;
            columnsDimension[columnsDimension.Count - 1] += (int) offset.Right;

            RenderHorizontalLines(graphics, gridDimension.RowsDimension, horizontalMatrix,
                gridDimension.ColumnsDimension, resolution);

            RenderVerticalLines(graphics, gridDimension.ColumnsDimension, verticalMatrix, gridDimension.RowsDimension,
                resolution, horizontalMatrix);

            // Resets the pen so later drawing on the same graphics does not inherit the last frame
            // pen.
            graphics.SetPen(GraphicsPen.Transparent);
        }

        private static void RenderVerticalLines(IGraphicsWrapper graphics, IList<int> columnsDimension,
            IFrameLineModel[][] verticalMatrix, IList<int> rowsSize, IResolution resolution, IFrameLineModel[][] horizontalMatrix)
        {
            // The matrix can hold one more column of lines than there are columns, for the right
            // edge, so the offset only advances while a column width exists.
            var leftOffset = 0;
            var matrixIndex = -1;
            for (var column = 0; column < verticalMatrix.Length; column++)
            {
                var lineNeghbors = GetNeighbours(horizontalMatrix, ref matrixIndex);
                CreateVerticalLines(verticalMatrix[column], rowsSize, leftOffset, graphics, resolution, lineNeghbors);
                if (column < columnsDimension.Count)
                {
                    leftOffset += columnsDimension[column];
                }
            }
        }

        /// <summary>
        /// matrixIndex starts at -1 and moves forward by one on each call, so the call for vertical
        /// line k returns two arrays indexed by horizontal line. The first holds each horizontal
        /// line's segment in column k - 1, or ZeroLine when k is 0. The second holds its segment in
        /// column k, or ZeroLine once k passes the last column of horizontalMatrix[0].
        /// </summary>
        private static IFrameLineModel[][] GetNeighbours(IFrameLineModel[][] horizontalMatrix, ref int matrixIndex)
        {
            IFrameLineModel[] topNeighbors;
            if (matrixIndex < 0)
            {
                topNeighbors = Enumerable.Range(0, horizontalMatrix.Length).Select(_ => ZeroLine).ToArray();
                matrixIndex++;
            }
            else
            {
                var index = matrixIndex;
                topNeighbors = horizontalMatrix.Select(x => x[index]).ToArray();
                matrixIndex++;
            }

            IFrameLineModel[] downNeighbors;
            // horizontalMatrix must not be empty here, because the column count is read from its
            // first row.
            if (matrixIndex >= horizontalMatrix[0].Length)
            {
                downNeighbors = Enumerable.Range(0, horizontalMatrix.Length).Select(_ => ZeroLine).ToArray();
            }
            else
            {
                var index = matrixIndex;
                downNeighbors = horizontalMatrix.Select(x => x[index]).ToArray();
            }
            
            return new[] { topNeighbors, downNeighbors };
        }

        private static void RenderHorizontalLines(IGraphicsWrapper graphics, IList<int> rowsDimension,
            IFrameLineModel[][] horizontalMatrix, IList<int> columnsSize, IResolution resolution)
        {
            var topOffset = 0;
            // As with columns, a trailing row of lines for the bottom edge has no height, so
            // topOffset stops advancing after the last row.
            for (var row = 0; row < horizontalMatrix.Length; row++)
            {
                CreateHorizontalLines(horizontalMatrix[row], columnsSize, topOffset, graphics, resolution);
                if (row < rowsDimension.Count)
                {
                    topOffset += rowsDimension[row];
                }
            }
        }

        private static void CreateVerticalLines(IFrameLineModel[] frameLines, IList<int> rowsSize, int leftOffset,
            IGraphicsWrapper graphics, IResolution resolution, IFrameLineModel[][] frameLinesNeighbors)
        {
            var currentHeight = 0;
            for (int i = 0; i < frameLines.Length; i++)
            {
                if (frameLines[i].Line == FrameLine.Solid)
                {
                    // Converts to device units and rounds up. For example, the default 0.25 mm
                    // with a factor of 11.81 gives 2.95, drawn as 3.
                    var thickness = (double)Math.Ceiling((frameLines[i].Thickness ?? DefaultLineThicknessInMillimeters) *
                                          resolution.MillimetersToDpiFactor);

                    // Index i is the horizontal line at the top of row i and i + 1 the one at its
                    // bottom, so horizontalMatrix needs one more row than frameLines has entries.
                    var negativeOffset = (double)GetNeighborThickness(frameLinesNeighbors, i, resolution);
                    var positiveOffset = (double)GetNeighborThickness(frameLinesNeighbors, i + 1, resolution);

                    graphics.SetPen(GraphicsPen.Black(thickness));
                    graphics.DrawLine(leftOffset, currentHeight - negativeOffset, leftOffset,
                        currentHeight + rowsSize[i] + positiveOffset);

                }

                currentHeight += rowsSize[i];
            }
        }

        /// <summary>
        /// Takes the thicker of the two solid segments meeting the vertical line and returns half
        /// of it in device units, with no rounding. For example, 0.5 mm with a factor of 10 gives
        /// an extension of 2.5. A solid segment without a thickness counts as 0 here, not as the
        /// default.
        /// </summary>
        private static decimal GetNeighborThickness(IFrameLineModel[][] neighbors, int index, IResolution resolution)
        {
            var top = neighbors[0][index].Line == FrameLine.Solid ? neighbors[0][index].Thickness ?? 0 : 0;
            var down = neighbors[1][index].Line == FrameLine.Solid ? neighbors[1][index].Thickness ?? 0 : 0;
            return Math.Max(top, down) * resolution.MillimetersToDpiFactor * 0.5m;
        }

        private static void CreateHorizontalLines(IFrameLineModel[] frameLines, IList<int> columnsSize, int topOffset,
            IGraphicsWrapper graphics,
            IResolution resolution)
        {
            // Horizontal segments get no end extension; the vertical lines close the corners.
            int currentWidth = 0;
            for (int i = 0; i < frameLines.Length; i++)
            {
                if (frameLines[i].Line == FrameLine.Solid)
                {
                    var thickness = (double)Math.Ceiling((frameLines[i].Thickness ?? DefaultLineThicknessInMillimeters) *
                                          resolution.MillimetersToDpiFactor);

                    graphics.SetPen(GraphicsPen.Black(thickness));
                    graphics.DrawLine(currentWidth, topOffset, (currentWidth + columnsSize[i]), topOffset);
                }

                currentWidth += columnsSize[i];
            }
        }
    }
}
