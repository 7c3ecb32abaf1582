using System.Collections.Generic;
using System.Linq;
using PdfSharpCore.Drawing;
using Ralsalor.Common.Graphics;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using Ralsalor.Rendering.PdfSharpCore.Extensions;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public partial class PolygonPathFactory
    {
        /// <summary>
        /// A polygon is one closed outline, so it gives a single path.
        /// </summary>
        public IEnumerable<IGraphicsPathWrapper> Create(IPath path)
        {
            yield return PolygonPathBuilder.Build(new[] { (Polygon) path }, _segmentRenderers);
        }
    }

    /// <summary>
    /// Turns closed outlines into the figures of one filled path, segment by segment.
    /// </summary>
    internal static class PolygonPathBuilder
    {
        public static IGraphicsPathWrapper Build(IEnumerable<Polygon> polygons, IEnumerable<ISegmentRenderer> segmentRenderers)
        {
            var graphicsPath = new XGraphicsPathWrapper();
            foreach (var polygon in polygons)
            {
                graphicsPath.StartFigure();
                if (polygon.LineSegments.Count > 0)
                {
                    // Each segment starts where the one before it ended; the first starts at its
                    // own first point.
                    var startPoint = polygon.LineSegments[0].Flatten().Span[0].ToXPoint();
                    foreach (var segment in polygon.LineSegments)
                    {
                        segmentRenderers.FirstOrDefault(renderer => renderer.IsSupported(segment))
                            ?.Render(graphicsPath, startPoint, segment);
                        startPoint = segment.EndPoint.ToXPoint();
                    }
                }

                // The closing edge back to the first point is implied by the polygon.
                graphicsPath.CloseFigure();
            }

            graphicsPath.Fill();
            return graphicsPath;
        }
    }
}
