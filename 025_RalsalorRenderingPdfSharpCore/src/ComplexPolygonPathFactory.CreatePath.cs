using Ralsalor.Common.Graphics;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public partial class ComplexPolygonPathFactory
    {
        /// <summary>
        /// Each sub-path of a complex polygon is one closed outline.
        /// </summary>
        private IGraphicsPathWrapper CreatePath(IPath path)
        {
            return PolygonPathBuilder.Build((Polygon) path, _segmentRenderers);
        }
    }
}
