// Stand-in for SixLabors.ImageSharp.Drawing, written from the callers of part 025: text turned
// into glyph outline paths through SixLabors.Fonts' glyph renderer callbacks.
using System.Collections.Generic;
using System.Numerics;
using SixLabors.Fonts;

namespace SixLabors.ImageSharp.Drawing
{
    public static class TextBuilder
    {
        /// <summary>
        /// One path per glyph, in layout order: a Polygon for a glyph of one outline, a
        /// ComplexPolygon for several, an empty ComplexPolygon for a glyph without outline (space).
        /// </summary>
        public static IPathCollection GenerateGlyphs(string text, TextOptions textOptions)
        {
            var builder = new GlyphPathBuilder();
            TextRenderer.RenderTextTo(builder, text, textOptions);
            return new PathCollection(builder.Paths);
        }

        private sealed class GlyphPathBuilder : IGlyphRenderer
        {
            private readonly List<IPath> _figures = new List<IPath>();
            private readonly List<ILineSegment> _segments = new List<ILineSegment>();
            private Vector2 _current;

            public List<IPath> Paths { get; } = new List<IPath>();

            public void BeginText(in FontRectangle bounds)
            {
            }

            public void EndText()
            {
            }

            public bool BeginGlyph(in FontRectangle bounds, in GlyphRendererParameters parameters)
            {
                _figures.Clear();
                return true;
            }

            public void EndGlyph()
            {
                Paths.Add(_figures.Count == 1 ? _figures[0] : new ComplexPolygon(_figures.ToArray()));
            }

            public void BeginFigure()
            {
                _segments.Clear();
            }

            public void EndFigure()
            {
                if (_segments.Count > 0)
                {
                    _figures.Add(new Polygon(_segments.ToArray()));
                }

                _segments.Clear();
            }

            public void MoveTo(Vector2 point)
            {
                _current = point;
            }

            public void LineTo(Vector2 point)
            {
                _segments.Add(new LinearLineSegment(_current, point));
                _current = point;
            }

            public void QuadraticBezierTo(Vector2 secondControlPoint, Vector2 point)
            {
                // The same curve as a cubic: each control point lies two thirds of the way from an
                // end point towards the quadratic control point.
                var controlPoint1 = _current + ((secondControlPoint - _current) * 2 / 3);
                var controlPoint2 = point + ((secondControlPoint - point) * 2 / 3);
                CubicBezierTo(controlPoint1, controlPoint2, point);
            }

            public void CubicBezierTo(Vector2 secondControlPoint, Vector2 thirdControlPoint, Vector2 point)
            {
                _segments.Add(new CubicBezierLineSegment(_current, secondControlPoint, thirdControlPoint, point));
                _current = point;
            }

            public TextDecorations EnabledDecorations()
            {
                return TextDecorations.None;
            }

            public void SetDecoration(TextDecorations textDecorations, Vector2 start, Vector2 end, float thickness)
            {
            }
        }
    }
}
