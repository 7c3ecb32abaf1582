/*
 * Wraps an XGraphicsPath and keeps a running axis-aligned box around everything added to it. Each
 * Add method first widens the box and then forwards to the path, while StartFigure, CloseFigure
 * and Fill only touch the path. Callers such as the text drawing code read X, Y, Width and Height
 * to position a path and use Build to draw it.
 */
using PdfSharpCore.Drawing;
using Ralsalor.Common.Graphics;
using Ralsalor.Rendering.PdfSharpCore.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class XGraphicsPathWrapper: IGraphicsPathWrapper<XGraphicsPath>
    {
        private readonly XGraphicsPath _path;

        /// <summary>
        /// The extremes start inverted, so the first added coordinate replaces all four. With
        /// nothing added, X and Y stay at double.MaxValue and Width and Height evaluate to positive
        /// infinity.
        /// </summary>
        private double _x1 = double.MaxValue;
        private double _y1 = double.MaxValue;
        private double _x2 = double.MinValue;
        private double _y2 = double.MinValue;

        public XGraphicsPathWrapper()
        {
            _path = new XGraphicsPath();
        }

        private XGraphicsPathWrapper(XGraphicsPath path)
        {
            // This constructor does not copy the bounds; Clone copies them after
            // construction.
            _path = path.Clone();
        }

        public void AddLine(double x1, double y1, double x2, double y2)
        {
            UpdateSize(x1,y1, x2, y2);
            _path.AddLine(x1, y1, x2, y2);
        }

        public void AddLine(IGraphicsPoint point1, IGraphicsPoint point2)
        {
            AddLine(point1.X, point1.Y, point2.X, point2.Y);
        }

        public void AddEllipse(double x, double y, double width, double height)
        {
            // Ellipses and arcs widen the box by their whole enclosing rectangle, not by the curve
            // itself.
            UpdateSize(x, y, x + width, y + height);
            _path.AddEllipse(x, y, width, height);
        }

        public void AddRectangle(double x, double y, double width, double height)
        {
            UpdateSize(x, y, x + width, y + height);
            _path.AddRectangle(x, y, width, height);
        }
        
        public void AddArc(IGraphicsRect rectangle, double startAngle, double sweepAngle)
        {
            UpdateSize(
                rectangle.X,
                rectangle.Y,
                rectangle.X + rectangle.Width,
                rectangle.Y + rectangle.Height);

            _path.AddArc(rectangle.ToXRect(), startAngle, sweepAngle);
        }

        public void AddBeziers(IGraphicsPoint[] controlPoints)
        {
            // Only control points are counted; they enclose the curve, so the box may be larger
            // than what is drawn.
            UpdateSize(controlPoints);
            _path.AddBeziers(controlPoints.ToXPointArray());
        }

        public void StartFigure()
        {
            _path.StartFigure();
        }

        public void CloseFigure()
        {
            _path.CloseFigure();
        }

        public void Fill()
        {
            // Only sets the winding fill rule; the fill itself happens when a brush draws the
            // path.
            _path.FillMode = XFillMode.Winding;
        }

        public double X => _x1;
        public double Y => _y1;
        public double Width => Math.Abs(_x2 - _x1);
        public double Height => Math.Abs(_y2 - _y1);

        /// <summary>
        /// The clone gets its own box fields, so later adds to one wrapper do not change the
        /// other's box.
        /// </summary>
        public IGraphicsPathWrapper<XGraphicsPath> Clone()
        {
            var clone = new XGraphicsPathWrapper(_path);
            clone._x1 = _x1;
            clone._y1 = _y1;
            clone._x2 = _x2;
            clone._y2 = _y2;
            return clone;
        }

        public XGraphicsPath Build()
        {
            // Returns the wrapped path itself, so figures added to it directly bypass this
            // wrapper's box.
            return _path;
        }

        private void UpdateSize(double x1, double y1, double x2, double y2)
        {
            if (_x1 > x1)
            {
                _x1 = x1;
            }

            if (_x2 < x2)
            {
                _x2 = x2;
            }

            if (_y1 > y1)
            {
                _y1 = y1;
            }

            if (_y2 < y2)
            {
                _y2 = y2;
            }
        }

        private void UpdateSize(IEnumerable<IGraphicsPoint> points)
        {
            foreach (var point in points)
            {
                UpdateSize(point.X, point.Y, point.X, point.Y);
            }
        }
    }
}
