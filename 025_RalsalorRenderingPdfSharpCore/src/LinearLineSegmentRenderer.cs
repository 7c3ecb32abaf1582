/*
 * Adds a straight line segment of a shape outline to a graphics path, when chosen by a path
 * factory as the renderer for linear segments.
 */
using PdfSharpCore.Drawing;
using Ralsalor.Common.Graphics;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class LinearLineSegmentRenderer : ISegmentRenderer
    {
        public bool IsSupported(ILineSegment segment)
        {
            return segment is LinearLineSegment;
        }

        public void Render(IGraphicsPathWrapper graphicsPath, XPoint startPoint, ILineSegment segment)
        {
            var linearSegment = (LinearLineSegment) segment;
            // The line runs from the caller's current start point to the segment's end point. The
            // segment's other points are not read.
            graphicsPath.AddLine(startPoint.X, startPoint.Y, linearSegment.EndPoint.X, linearSegment.EndPoint.Y);
        }
    }
}
