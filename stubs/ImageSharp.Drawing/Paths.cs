// Stand-in for SixLabors.ImageSharp.Drawing, written from the callers of part 025: closed
// outlines (Polygon), glyphs of several outlines (ComplexPolygon) and path collections, each with
// the bounds of its points.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SixLabors.ImageSharp.Drawing
{
    public interface IPath
    {
        RectangleF Bounds { get; }
    }

    public interface IPathCollection : IEnumerable<IPath>
    {
        RectangleF Bounds { get; }
    }

    /// <summary>
    /// A closed outline; the closing edge from the last point back to the first is implied.
    /// </summary>
    public class Polygon : IPath
    {
        public Polygon(params ILineSegment[] segments)
        {
            LineSegments = segments;
            Bounds = Geometry.Enclose(segments.SelectMany(segment => segment.Flatten().ToArray()));
        }

        public IReadOnlyList<ILineSegment> LineSegments { get; }

        public RectangleF Bounds { get; }
    }

    public sealed class ComplexPolygon : IPath
    {
        public ComplexPolygon(params IPath[] paths)
        {
            Paths = paths;
            Bounds = Geometry.Union(paths);
        }

        public IEnumerable<IPath> Paths { get; }

        public RectangleF Bounds { get; }
    }

    public sealed class PathCollection : IPathCollection
    {
        private readonly IPath[] _paths;

        public PathCollection(IEnumerable<IPath> paths)
        {
            _paths = paths.ToArray();
            Bounds = Geometry.Union(_paths);
        }

        public RectangleF Bounds { get; }

        public IEnumerator<IPath> GetEnumerator()
        {
            return ((IEnumerable<IPath>)_paths).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal static class Geometry
    {
        /// <summary>
        /// The smallest rectangle holding all points; empty when there are none.
        /// </summary>
        public static RectangleF Enclose(IEnumerable<PointF> points)
        {
            var list = points.ToList();
            if (list.Count == 0)
            {
                return RectangleF.Empty;
            }

            return RectangleF.FromLTRB(
                list.Min(p => p.X), list.Min(p => p.Y), list.Max(p => p.X), list.Max(p => p.Y));
        }

        /// <summary>
        /// The smallest rectangle holding the bounds of all paths; paths without points (the empty
        /// glyph of a space) add nothing.
        /// </summary>
        public static RectangleF Union(IEnumerable<IPath> paths)
        {
            return Enclose(paths.Where(path => !path.Bounds.IsEmpty).SelectMany(path => new[]
            {
                new PointF(path.Bounds.Left, path.Bounds.Top),
                new PointF(path.Bounds.Right, path.Bounds.Bottom),
            }));
        }
    }
}
