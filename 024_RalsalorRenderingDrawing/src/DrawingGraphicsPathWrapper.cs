/*
 * Collects lines, arcs, curves and shapes into one GDI+ GraphicsPath, narrowing each double to
 * float on the way in. Callers add geometry between StartFigure and CloseFigure, choose the fill
 * rule with Fill and take the path with Build. Clone gives a wrapper whose path later additions on
 * either side do not reach.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Rendering.Drawing
{
    /// <summary>
    /// Wraps a GDI+ GraphicsPath; the bounds are those GDI+ reports for the added geometry.
    /// </summary>
    public class DrawingGraphicsPathWrapper : IGraphicsPathWrapper<GraphicsPath>
    {
        private readonly GraphicsPath _path;

        public DrawingGraphicsPathWrapper()
        {
            _path = new GraphicsPath();
        }

        private DrawingGraphicsPathWrapper(GraphicsPath path)
        {
            // Cloning keeps the new wrapper's figures apart from the source's; sharing the object
            // would let an AddLine on one appear in the other.
            _path = (GraphicsPath)path.Clone();
        }

        /// <summary>
        /// GDI+ joins a line to the end of the previous segment in the same figure, so only the
        /// first line after StartFigure begins unconnected.
        /// </summary>
        public void AddLine(double x1, double y1, double x2, double y2)
        {
            _path.AddLine((float)x1, (float)y1, (float)x2, (float)y2);
        }

        public void AddLine(IGraphicsPoint point1, IGraphicsPoint point2)
        {
            AddLine(point1.X, point1.Y, point2.X, point2.Y);
        }

        public void AddEllipse(double x, double y, double width, double height)
        {
            _path.AddEllipse((float)x, (float)y, (float)width, (float)height);
        }

        public void AddRectangle(double x, double y, double width, double height)
        {
            _path.AddRectangle(new RectangleF((float)x, (float)y, (float)width, (float)height));
        }

        public void AddArc(IGraphicsRect rectangle, double startAngle, double sweepAngle)
        {
            _path.AddArc((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height, (float)startAngle, (float)sweepAngle);
        }

        public void AddBeziers(IGraphicsPoint[] controlPoints)
        {
            // As with the PDF path, four points form one curve and each further three points add
            // another.
            _path.AddBeziers(controlPoints.Select(point => new PointF((float)point.X, (float)point.Y)).ToArray());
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
            // Only selects the nonzero winding rule, and nothing is painted here; under this rule
            // an outline nested inside another of the same direction stays filled rather than
            // leaving a hole.
            _path.FillMode = FillMode.Winding;
        }

        /// <summary>
        /// Each of these four properties asks GDI+ for the bounds again, so they follow geometry
        /// added since the last read.
        /// </summary>
        public double X => _path.GetBounds().X;
        public double Y => _path.GetBounds().Y;
        public double Width => _path.GetBounds().Width;
        public double Height => _path.GetBounds().Height;

        public IGraphicsPathWrapper<GraphicsPath> Clone()
        {
            return new DrawingGraphicsPathWrapper(_path);
        }

        public GraphicsPath Build()
        {
            // Returns the live path, not a copy, so geometry added afterwards still changes what
            // the caller holds.
            return _path;
        }
    }
}
