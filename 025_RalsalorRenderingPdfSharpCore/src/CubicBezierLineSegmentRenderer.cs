/*
 * Turns a cubic Bezier segment from a shape's outline into Bezier curves on a graphics path, for
 * the path factories that pick a renderer per segment type.
 */
using PdfSharpCore.Drawing;
using Ralsalor.Common.Graphics;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using Ralsalor.Rendering.PdfSharpCore.Extensions;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class CubicBezierLineSegmentRenderer : ISegmentRenderer
    {
        public bool IsSupported(ILineSegment segment)
        {
            return segment is CubicBezierLineSegment;
        }

        public void Render(IGraphicsPathWrapper graphicsPath, XPoint startPoint, ILineSegment segment)
        {
            var bezier = (CubicBezierLineSegment) segment;
            // The start point is not used here, because the segment's own control points are added
            // as given.
            graphicsPath.AddBeziers(bezier.ControlPoints.ToGraphicPointArray());
        }
    }
}
