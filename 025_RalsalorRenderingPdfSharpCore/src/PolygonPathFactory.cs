/*
 * Claims simple polygon shapes for the path factory and holds the injected segment renderers that
 * its path building draws each segment with.
 */
using System.Collections.Generic;
using Ralsalor.Common.Graphics;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public partial class PolygonPathFactory : IPolygonPathFactory
    {
        private readonly IEnumerable<ISegmentRenderer> _segmentRenderers;

        public PolygonPathFactory(IEnumerable<ISegmentRenderer> segmentRenderers)
        {
            _segmentRenderers = segmentRenderers;
        }

        public bool IsSupported(IPath path)
        {
            return path is Polygon;
        }
    }
}
