/*
 * Renders one SixLabors line segment into a graphics path wrapper, starting from a PdfSharpCore
 * point, for segments that IsSupported accepts.
 */
using Ralsalor.Common.Graphics;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface ISegmentRenderer
    {
        bool IsSupported(ILineSegment segment);

        void Render(IGraphicsPathWrapper graphicsPath, global::PdfSharpCore.Drawing.XPoint startPoint, ILineSegment segment);
    }
}
