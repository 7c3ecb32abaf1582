/*
 * Draws FrameLine.Gap boundaries into a StreamGeometryContext for the shared frame-writer base.
 * Each call opens a new unfilled, open figure and strokes one straight segment from the start
 * point.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System.Windows;
    using System.Windows.Media;
    using Common.Models;
    using Norbeza.Core.Components.Enums;

    /// <summary>
    /// Draws the layout lines, the grid boundaries without a frame line (FrameLine.Gap), as plain
    /// single segments. Thickness and neighbour thickness are ignored here.
    /// </summary>
    public class DottedFrameGeometryWriter : FrameGeometryWriterBase
    {
        public DottedFrameGeometryWriter(IResolution resolution)
            : base(resolution)
        {
        }

        /// <summary>
        /// Matches exactly one frame line value, the one SupportedFrameLineType returns.
        /// </summary>
        public override bool IsSupported(FrameLine frameLineToPrint)
        {
            return frameLineToPrint == SupportedFrameLineType;
        }

        protected override FrameLine SupportedFrameLineType
        {
            get { return FrameLine.Gap; }
        }
        protected override void DrawVerticalLine(StreamGeometryContext ctx, int x, int y, int dy, double thickness,
            double topNeighborThickness, double bottomNeighborThickness)
        {
            // Each line is its own figure, so segments never join one another. A call with x 10, y
            // 20 and dy 30 strokes from (10,20) to (10,50).
            ctx.BeginFigure(new Point(x, y), false, false);
            ctx.LineTo(new Point(x, y + dy), true, true);
        }

        protected override void DrawHorizontalLine(StreamGeometryContext ctx, int x, int y, int dx, double thickness)
        {
            ctx.BeginFigure(new Point(x, y), false, false);
            // A call with x 5, y 8 and dx 40 strokes from (5,8) to (45,8).
            ctx.LineTo(new Point(x + dx, y), true, true);
        }
    }
}
