// Stand-in for SixLabors.ImageSharp.Drawing, written from the callers of part 025: the straight
// and cubic Bezier segments that glyph outlines are made of.
using System;
using System.Numerics;

namespace SixLabors.ImageSharp.Drawing
{
    public interface ILineSegment
    {
        PointF EndPoint { get; }

        /// <summary>
        /// The segment as points from its start to its end.
        /// </summary>
        ReadOnlyMemory<PointF> Flatten();
    }

    public sealed class LinearLineSegment : ILineSegment
    {
        private readonly PointF[] _points;

        public LinearLineSegment(PointF start, PointF end)
        {
            _points = new[] { start, end };
        }

        public PointF EndPoint => _points[1];

        public ReadOnlyMemory<PointF> Flatten()
        {
            return _points;
        }
    }

    /// <summary>
    /// One cubic curve; ControlPoints holds start, both control points and end.
    /// </summary>
    public sealed class CubicBezierLineSegment : ILineSegment
    {
        private const int SegmentsPerCurve = 16;

        private readonly PointF[] _linePoints;

        public CubicBezierLineSegment(PointF start, PointF controlPoint1, PointF controlPoint2, PointF end)
        {
            ControlPoints = new[] { start, controlPoint1, controlPoint2, end };
            _linePoints = new PointF[SegmentsPerCurve + 1];
            for (var i = 0; i <= SegmentsPerCurve; i++)
            {
                _linePoints[i] = PointAt((float)i / SegmentsPerCurve);
            }
        }

        public PointF[] ControlPoints { get; }

        public PointF EndPoint => ControlPoints[3];

        public ReadOnlyMemory<PointF> Flatten()
        {
            return _linePoints;
        }

        private PointF PointAt(float t)
        {
            var u = 1 - t;
            var p = (u * u * u * (Vector2)ControlPoints[0])
                    + (3 * u * u * t * (Vector2)ControlPoints[1])
                    + (3 * u * t * t * (Vector2)ControlPoints[2])
                    + (t * t * t * (Vector2)ControlPoints[3]);
            return p;
        }
    }
}
