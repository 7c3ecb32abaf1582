/*
 * Mutable ARGB colour implementing IGraphicsBrush, with shared preset instances; the
 * three-argument constructor chains to the full one with alpha 255.
 */
namespace Ralsalor.Common.Graphics
{
    public class GraphicsBrush : IGraphicsBrush
    {
        /// <summary>
        /// Readonly fixes only the reference and the properties stay settable, so a change made
        /// through a preset is seen by every holder of it.
        /// </summary>
        public static readonly GraphicsBrush Transparent = new GraphicsBrush(0,0,0,0);
        public static readonly GraphicsBrush Black = new GraphicsBrush(0,0,0);
        public static readonly GraphicsBrush Red = new GraphicsBrush(255, 0, 0);

        public GraphicsBrush(int a, int r, int g, int b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public GraphicsBrush(int r, int g, int b)
            :this(255, r, g, b)
        {
        }

        public int A { get; set; }

        public int R { get; set; }

        public int G { get; set; }

        public int B { get; set; }
    }
}
