/*
 * Builds a drawing path from lines, ellipses, rectangles, arcs and Bezier segments and exposes its
 * bounds; the generic form adds Clone and Build, which returns a platform path object.
 * IGraphicsWrapper.CreatePath returns one of these, and DrawPath and IntersectClip consume it.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsPathWrapper
    {
        double X { get; }
        double Y { get; }
        double Width { get; }
        double Height { get; }

        void AddLine(double x1, double y1, double x2, double y2);

        void AddLine(IGraphicsPoint point1, IGraphicsPoint point2);

        void AddEllipse(double x, double y, double width, double height);

        void AddRectangle(double x, double y, double width, double height);

        void AddArc(IGraphicsRect rectangle, double startAngle, double sweepAngle);

        void AddBeziers(IGraphicsPoint[] controlPoints);

        /// <summary>
        /// Used when figure was restored from previous state through Restore method
        /// </summary>
        void StartFigure();
        void CloseFigure();
        void Fill();
    }

    /// <summary>
    /// The type parameter is covariant, so a wrapper of a derived path type can be used where one
    /// of its base type is expected.
    /// </summary>
    public interface IGraphicsPathWrapper<out T>: IGraphicsPathWrapper
    {
        IGraphicsPathWrapper<T> Clone();

        T Build();
    }
}
