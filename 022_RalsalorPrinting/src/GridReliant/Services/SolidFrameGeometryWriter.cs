/*
 * Draws solid frame lines as filled rectangles in a StreamGeometry, each centred on its coordinate
 * and as wide as its thickness. It matches only FrameLine.Solid and supplies the vertical and
 * horizontal rectangle outlines that override FrameGeometryWriterBase.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Models;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class SolidFrameGeometryWriter : FrameGeometryWriterBase
    {
        public SolidFrameGeometryWriter(IResolution resolution) : base(resolution)
        {
        }

        public override bool IsSupported(FrameLine frameLineToPrint)
        {
            return frameLineToPrint == SupportedFrameLineType;
        }

        #region Overrides of FrameGeometryWriterBase
        protected override FrameLine SupportedFrameLineType { get; } = FrameLine.Solid;

        protected override void DrawVerticalLine(StreamGeometryContext ctx, int x, int y, int dy, double thickness, double topNeighborThickness, double bottomNeighborThickness)
        {
            // Half the thickness lies on each side of x: x 10 with thickness 4 spans 8 to 12.
            var thicknessOffset = -0.5 * thickness;
            // The rectangle reaches past y and y + dy by the neighbouring lines' thicknesses, so
            // it overlaps the lines it meets.
            var points = new List<Point>
            {
                new Point(x + thickness + thicknessOffset, y - topNeighborThickness),
                new Point(x + thickness + thicknessOffset, y + dy + bottomNeighborThickness),
                new Point(x + thicknessOffset, y + dy + bottomNeighborThickness)
            };
            
            // The figure is filled and closed and its edges are not stroked, so only the fill
            // shows.
            ctx.BeginFigure(new Point(x + thicknessOffset, y - topNeighborThickness), true, true);
            ctx.PolyLineTo(points, false, true);
        }

        protected override void DrawHorizontalLine(StreamGeometryContext ctx, int x, int y, int dx, double thickness)
        {
            // Centred about y in the same way, but a horizontal line has no extension at its ends.
            var thicknessOffset = -0.5 * thickness;
            var points = new List<Point>
            {
                new Point(x + dx, y + thicknessOffset),
                new Point(x + dx, y + thickness + thicknessOffset),
                new Point(x, y + thickness + thicknessOffset)
            };

            ctx.BeginFigure(new Point(x, y + thicknessOffset), true, true);
            ctx.PolyLineTo(points, false, true);
        }
        #endregion
    }
}
