using System.Linq;
using Ralsalor.Common.Graphics;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public partial class ComplexPolygonPathFactory
    {
        /// <summary>
        /// Each sub-path of a complex polygon is one closed outline, a figure of the same path.
        /// </summary>
        private IGraphicsPathWrapper CreatePath(IPath path)
        {
            return PolygonPathBuilder.Build(((ComplexPolygon) path).Paths.Cast<Polygon>(), _segmentRenderers);
        }
    }
}
