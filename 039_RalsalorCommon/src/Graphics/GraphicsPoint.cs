/*
 * Mutable two-dimensional point with double coordinates.
 */
namespace Ralsalor.Common.Graphics
{
    public class GraphicsPoint : IGraphicsPoint
    {
        /// <summary>
        /// Zero is a public field that is not readonly and is set once in the static constructor,
        /// so any caller can reassign it or change its X and Y.
        /// </summary>
        public static GraphicsPoint Zero;

        static GraphicsPoint()
        {
            Zero = new GraphicsPoint(0,0);
        }

        public GraphicsPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
