/*
 * Mutable rectangle in doubles; the size-only constructor leaves X and Y at 0, and the
 * four-argument one chains to it before setting the position.
 */
namespace Ralsalor.Common.Graphics
{
    public class GraphicsRect : IGraphicsRect
    {
        /// <summary>
        /// Built in the static constructor as a 0×0 rectangle at the origin; readonly guards only
        /// the reference.
        /// </summary>
        public static readonly GraphicsRect Empty;

        static GraphicsRect()
        {
            Empty = new GraphicsRect(0, 0);
        }

        public GraphicsRect(double width, double height)
        {
            Height = height;
            Width = width;
        }

        public GraphicsRect(double x, double y, double width, double height)
            :this(width, height)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
