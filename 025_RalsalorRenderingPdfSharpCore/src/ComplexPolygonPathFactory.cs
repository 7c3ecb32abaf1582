using System.Collections.Generic;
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
        /// All sub-paths go into one path with one fill, so the holes of a glyph stay open.
        /// </summary>
        public IEnumerable<IGraphicsPathWrapper> Create(IPath path)
        {
            yield return CreatePath(path);
        }
    }
}
