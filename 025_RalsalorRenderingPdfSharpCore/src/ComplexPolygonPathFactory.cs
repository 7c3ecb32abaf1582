using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Graphics;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public partial class ComplexPolygonPathFactory : IPolygonPathFactory
    {
        private readonly IEnumerable<ISegmentRenderer> _segmentRenderers;

        public ComplexPolygonPathFactory(IEnumerable<ISegmentRenderer> segmentRenderers)
        {
            _segmentRenderers = segmentRenderers;
        }

        public bool IsSupported(IPath path)
        {
            return path is ComplexPolygon;
        }

        /// <summary>
        /// Output is lazy; each sub-path is converted only when the caller enumerates the result.
        /// </summary>
        public IEnumerable<IGraphicsPathWrapper> Create(IPath path)
        {
            // Sub-paths are yielded largest bounding area first, so outer outlines come before the
            // holes and inner shapes they enclose.
            var combined = ((ComplexPolygon) path).Paths.OrderByDescending(p => p.Bounds.Width * p.Bounds.Height);
            foreach (var subPath in combined)
            {
                yield return CreatePath(subPath);
            }
        }
    }
}
