/*
 * Writes the frame lines of a marker grid into a stream geometry. Horizontal lines come from a
 * matrix with one array per horizontal line and one entry per column. Vertical lines come from a
 * matrix with one array per vertical line and one entry per row. Positions are pixel offsets built
 * from the margins and the column and row sizes. Each subclass draws only the segments whose type
 * equals its SupportedFrameLineType, and every other segment just advances the position. For a
 * rotated back side the grid is walked from its bottom-right corner instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JetBrains.Annotations;
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Models;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Services
{
	public abstract class FrameGeometryWriterBase : IFrameGeometryWriter
	{
		protected const double SolidFrameLineTranslationX = -0.5;
		/// <summary>
		/// Filler for neighbours outside the grid; its None type makes its thickness count as zero.
		/// </summary>
		private static readonly IFrameLineModel TransparentFrameLine;
		private readonly IResolution resolution;

		static FrameGeometryWriterBase()
		{
			TransparentFrameLine = new FrameLineModel(FrameLine.None, 0);
		}

		public abstract bool IsSupported(FrameLine frameLineToPrint);

		protected abstract FrameLine SupportedFrameLineType { get; }

		protected FrameGeometryWriterBase(IResolution resolution)
		{
			this.resolution = resolution;
		}

        public void WriteFor(StreamGeometryContext ctx, IMarkerGridDimension gridDimension,
	        IList<IFrameLineModel[]> horizontalMatrix, IList<IFrameLineModel[]> verticalMatrix,
	        MarginDescription marginDescription, bool rotatedBackSide)
        {
	        var colDims = gridDimension.ColumnsDimension;
			var rowDims = gridDimension.RowsDimension;

			ctx.BeginFigure(new Point(0, 0), false, false);

			// Millimetres become whole pixels, rounded up: a 1.3 mm margin at 8 dots per
			// millimetre gives 10.4, so 11.
			var marginTopInPixels = (int)Math.Ceiling(marginDescription.MarginTop * resolution.DotsPerMillimeter);
			var marginLeftInPixels = (int)Math.Ceiling(marginDescription.MarginLeft * resolution.DotsPerMillimeter);

			if (rotatedBackSide)
			{
				DoReversedDraw(gridDimension, horizontalMatrix, verticalMatrix, ctx, marginTopInPixels, marginLeftInPixels);
				return;
			}

			var y = marginTopInPixels;
	        // Each horizontal line is drawn at y, then y moves down by that row's height; the last
	        // line, whose index is past the row list, adds nothing. With rows of 10 and 20 and a
	        // top margin of 5, the lines land at 5, 15 and 35.
	        for (var hmIndex = 0; hmIndex < horizontalMatrix.Count; hmIndex++)
	        {
				// Rysuje element w poziomie
		        var hm = horizontalMatrix[hmIndex];
				DrawHorizontalFrame(hm, colDims, y, marginLeftInPixels, ctx);

				// Zmienia offset Y dla kolejnego elementu
				if (hmIndex < rowDims.Count)
					y += rowDims[hmIndex];
	        };

	        // Starts at -1 because the first vertical line has no column before it; each lookup
	        // call advances it by one.
	        var rowIndex = -1;
			var x = marginLeftInPixels;

	        for (var vmIndex = 0; vmIndex < verticalMatrix.Count; vmIndex++)
	        {
		        // Two arrays indexed by horizontal line: the segments in the column before this
		        // vertical line and those in the column after it, with transparent filler past
		        // either edge.
		        var topNeighborhoodHorizontalLines = GetTopNeighborhoodHorizontalLinesFor(horizontalMatrix, ref rowIndex);

				// Rysuje linię w pionie
				var vm = verticalMatrix[vmIndex];
		        DrawVerticalLine(vm, rowDims, x, marginTopInPixels, ctx, topNeighborhoodHorizontalLines);
				
				// Zmienia offset X dla kolejnego elementu
		        if (vmIndex < colDims.Count)
			        x += colDims[vmIndex];
	        };
		}

        private void DoReversedDraw(
            IMarkerGridDimension gridDimension, 
            IList<IFrameLineModel[]> horizontalMatrix, 
            IList<IFrameLineModel[]> verticalMatrix, 
            StreamGeometryContext ctx, 
            int marginTopInPixels, int marginLeftInPixels)
        {
	        var colDims = gridDimension.ColumnsDimension;
	        var rowDims = gridDimension.RowsDimension;

	        // Starts from the bottom-right corner of the grid, margins included.
	        var startY = marginTopInPixels + rowDims.Sum();
	        var startX = marginLeftInPixels + colDims.Sum();

	        // Each horizontal line is drawn from the left margin with its segments and the column
	        // widths reversed, while startY moves up by the row heights in their original order.
	        // With rows of 10 and 20 and a top margin of 5, the lines land at 35, 25 and 5.
	        for (var hmIndex = 0; hmIndex < horizontalMatrix.Count; hmIndex++)
	        {
		        // ToList makes reversed copies, so the caller's matrices and dimension lists stay
		        // unchanged.
		        var hm = Enumerable.Reverse(horizontalMatrix[hmIndex]).ToList();
		        var reversedColDims = colDims.Reverse().ToList();
		        DrawHorizontalFrame(hm, reversedColDims, startY, marginLeftInPixels, ctx);

		        // Zmienia offset Y dla kolejnego elementu
		        if (hmIndex < rowDims.Count)
			        startY -= rowDims[hmIndex];
	        }

	        var rowIndex = -1;

	        // Vertical lines run from the right edge leftwards, each with its segments and row
	        // heights reversed and starting at the top margin; the neighbour lookup still reads
	        // the horizontal matrix in its given order.
	        for (var vmIndex = 0; vmIndex < verticalMatrix.Count; vmIndex++)
	        {
		        var topNeighborhoodHorizontalLines = GetTopNeighborhoodHorizontalLinesFor(horizontalMatrix, ref rowIndex);

				// Rysuje linię w pionie
				var vm = Enumerable.Reverse(verticalMatrix[vmIndex]).ToList();
		        var reversedRowDim = rowDims.Reverse().ToList();
		        DrawVerticalLine(vm, reversedRowDim, startX, marginTopInPixels, ctx, topNeighborhoodHorizontalLines);
				
				// Zmienia offset X dla kolejnego elementu
		        if (vmIndex < colDims.Count)
			        startX -= colDims[vmIndex];
	        }
		}

	    [NotNull]
	    private static IList<IFrameLineModel[]> GetTopNeighborhoodHorizontalLinesFor([NotNull] IList<IFrameLineModel[]> horizontalMatrix, ref int offsetStartedIndex)
	    {
			IFrameLineModel[] topNeighborhoodHorizontalLines;

		    // A negative index means no column precedes the line; otherwise the entry at that
		    // index is read from every horizontal array, so all of them must be at least that
		    // long.
		    if (offsetStartedIndex < 0)
		    {
			    topNeighborhoodHorizontalLines = Enumerable.Range(0, horizontalMatrix.Count).Select(_ => TransparentFrameLine).ToArray();
			    offsetStartedIndex++;
			}
		    else
		    {
			    var index = offsetStartedIndex;

			    topNeighborhoodHorizontalLines = horizontalMatrix.Select(arr => arr[index]).ToArray();
			    offsetStartedIndex++;
		    }

		    IFrameLineModel[] bottomNeighborhoddHorizontalLines;

		    // An index equal to the length of the first horizontal array means no column follows
		    // the line; an empty horizontal matrix throws here.
		    if (offsetStartedIndex >= horizontalMatrix[0].Length)
		    {
			    bottomNeighborhoddHorizontalLines = Enumerable.Range(0, horizontalMatrix.Count).Select(_ => TransparentFrameLine).ToArray();
		    }
		    else
		    {
			    var index = offsetStartedIndex;

			    bottomNeighborhoddHorizontalLines = horizontalMatrix.Select(arr => arr[index]).ToArray();
			}

		    return new[]
		    {
			    topNeighborhoodHorizontalLines, bottomNeighborhoddHorizontalLines
		    };
	    }

	    private void DrawVerticalLine(
		    [NotNull] IList<IFrameLineModel> vm, 
		    [NotNull] IList<int> rowDims, 
		    int x, int y, 
		    StreamGeometryContext ctx,
		    [NotNull] IList<IFrameLineModel[]> topNeighborhoodHorizontalLines)
	    {
		    var nextY = y;
		    var snappedX = x;

			for (var columnIndex = 0; columnIndex < vm.Count; columnIndex++)
            {
		        // Half-thickness of the thickest solid horizontal line at the segment's upper end
		        // (boundary columnIndex) and at its lower end (columnIndex + 1), so each neighbour
		        // array needs one more entry than there are segments.
		        var topNeighborThickness = (double)GetColumnSpaceBetweenNeighbours(topNeighborhoodHorizontalLines, columnIndex);
		        var bottomNeighborThickness = (double)GetColumnSpaceBetweenNeighbours(topNeighborhoodHorizontalLines, columnIndex + 1);

				var columnHeight = rowDims[columnIndex];
		        var frameLine = vm[columnIndex];

				var isSupported = frameLine.Line == SupportedFrameLineType;
		        // Thickness in pixels, defaulting to 0.25 mm when none is set: at 8 dots per
		        // millimetre that gives 2.
		        var thickness = (float)(resolution.DotsPerMillimeter * frameLine.Thickness.GetValueOrDefault(0.25m));

				// Segments of other types are skipped, but nextY still advances, so the following
				// segments stay at their row positions.
				if (!isSupported)
		        {
			        nextY += columnHeight;
					continue;
				}

				DrawVerticalLine(ctx, snappedX, nextY, columnHeight, thickness, topNeighborThickness, bottomNeighborThickness);
				nextY += columnHeight;
			}
		}

		private void DrawHorizontalFrame([NotNull] IList<IFrameLineModel> hm, [NotNull] IList<int> colDims, int y, int x, StreamGeometryContext ctx)
        {
	        var nextX = x;
	        var snappedY = y;

	        for (var hmIndex = 0; hmIndex < hm.Count; hmIndex++)
	        {
		        var dim = colDims[hmIndex];
		        var frameLine = hm[hmIndex];

		        var isSupported = frameLine.Line == SupportedFrameLineType;
		        var thickness = (float)(resolution.DotsPerMillimeter * frameLine.Thickness.GetValueOrDefault(0.25m));

		        // As with vertical lines, a skipped segment still advances nextX by its column
		        // width.
		        if (!isSupported)
		        {
			        nextX += dim;
					continue;
		        }

		        DrawHorizontalLine(ctx, nextX, snappedY, dim, thickness);
		        nextX += dim;
			}
        }

		private decimal GetColumnSpaceBetweenNeighbours(IList<IFrameLineModel[]> neighbourhoodHorizontalLines, int columnIndex)
		{
			var topLine = neighbourhoodHorizontalLines[0];
			// Only Solid lines count here, whatever the subclass's own type, and a missing
			// thickness counts as 0 rather than 0.25 mm.
			var topLineThickness = topLine[columnIndex].Line == FrameLine.Solid ? topLine[columnIndex].Thickness.GetValueOrDefault() : 0;

			var bottomLine = neighbourhoodHorizontalLines[1];
			var bottomLineThickness = bottomLine[columnIndex].Line == FrameLine.Solid ? bottomLine[columnIndex].Thickness.GetValueOrDefault() : 0;

			var maxLine = Math.Max(topLineThickness, bottomLineThickness);
			// Half the thicker neighbour in pixels: 0.5 mm and 0.25 mm at 8 dots per millimetre
			// give 0.5 × 8 / 2 = 2.
			return maxLine * (resolution.DotsPerMillimeter) / 2;
		}

		protected abstract void DrawVerticalLine(StreamGeometryContext ctx, int x, int y, int dy, double thickness, double topNeighborThickness, double bottomNeighborThickness);
		protected abstract void DrawHorizontalLine(StreamGeometryContext ctx, int x, int y, int dx, double thickness);
	}
}
