/*
 * Converts a collection of shapes into graphics paths. Each shape with nonzero width goes to the
 * first polygon factory that supports it, and all resulting paths are collected into one list.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Graphics;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class PathFactory : IPathFactory
    {
        private readonly IEnumerable<IPolygonPathFactory> _polygonPathFactories;

        public PathFactory(IEnumerable<IPolygonPathFactory> polygonPathFactories)
        {
            _polygonPathFactories = polygonPathFactories;
        }

        public IEnumerable<IGraphicsPathWrapper> Create(IPathCollection pathCollection)
        {
            var result = new List<IGraphicsPathWrapper>();
            foreach (var path in pathCollection)
            {
                // Shapes with zero width, such as the outline of a space, are skipped before any
                // factory is asked.
                if (path.Bounds.Width == 0)
                    continue;

                // Factory order decides which one wins. A shape that no factory supports yields
                // null and is silently dropped.
                var pathGraphics = _polygonPathFactories
                    .FirstOrDefault(factory => factory.IsSupported(path))
                    ?.Create(path);
                if (pathGraphics != null)
                    result.AddRange(pathGraphics);
            }

            return result;
        }
    }
}
