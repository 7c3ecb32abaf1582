/*
 * Copies the program's graphics values (points, matrices, brushes, pens, rectangles) into
 * PdfSharpCore drawing types, and ImageSharp points into either the program's point type or
 * XPoint. Each conversion maps fields one to one, with no scaling or unit change. The array
 * helpers convert element by element.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Graphics;
using PdfSharpCore.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore.Extensions
{
    public static class GraphicTypesConversionExtensions
    {
        public static XPoint ToXPoint(this IGraphicsPoint graphicsPoint)
        {
            return new XPoint(graphicsPoint.X, graphicsPoint.Y);
        }

        public static IGraphicsPoint ToGraphicsPoint(this SixLabors.ImageSharp.PointF point)
        {
            return new GraphicsPoint(point.X, point.Y);
        }

        public static XPoint ToXPoint(this SixLabors.ImageSharp.PointF graphicsPoint)
        {
            return new XPoint(graphicsPoint.X, graphicsPoint.Y);
        }

        public static XPoint[] ToXPointArray(this IGraphicsPoint[] graphicsPoint)
        {
            // Keeps the input order; an empty array yields an empty array.
            return graphicsPoint.Select(point => point.ToXPoint()).ToArray();
        }

        public static IGraphicsPoint[] ToGraphicPointArray(this IEnumerable<SixLabors.ImageSharp.PointF> graphicsPoint)
        {
            return graphicsPoint.Select(point => point.ToGraphicsPoint()).ToArray();
        }

        public static XMatrix ToXMatrix(this IGraphicsMatrix graphicsMatrix)
        {
            // The six components are passed in XMatrix's constructor order, and the offsets are
            // copied without any scaling.
            return new XMatrix(graphicsMatrix.M11, graphicsMatrix.M12, graphicsMatrix.M21, graphicsMatrix.M22, graphicsMatrix.OffsetX, graphicsMatrix.OffsetY);
        }

        public static XSolidBrush ToXSolidBrush(this IGraphicsBrush graphicsBrush)
        {
            // Channels are passed alpha first, so a zero A gives a fully transparent brush.
            return new XSolidBrush(XColor.FromArgb(graphicsBrush.A, graphicsBrush.R, graphicsBrush.G, graphicsBrush.B));
        }

        public static XPen ToXPen(this IGraphicsPen graphicsPen)
        {
            // Thickness is passed through in whatever unit the caller uses.
            return new XPen(XColor.FromArgb(graphicsPen.A, graphicsPen.R, graphicsPen.G, graphicsPen.B), graphicsPen.Thickness);
        }

        public static XRect ToXRect(this IGraphicsRect graphicsRect)
        {
            return new XRect(graphicsRect.X, graphicsRect.Y, graphicsRect.Width, graphicsRect.Height);
        }
    }
}
