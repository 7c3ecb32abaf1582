/*
 * Mutable ARGB pen with a stroke thickness, implementing IGraphicsPen; the four-argument
 * constructor supplies alpha 255, and the static members give shared presets plus a Black factory.
 */
namespace Ralsalor.Common.Graphics
{
    public class GraphicsPen : IGraphicsPen
    {
        /// <summary>
        /// Transparent is all zeros, alpha and thickness included.
        /// </summary>
        public static readonly GraphicsPen Transparent = new GraphicsPen(0,0,0,0,0);
        /// <summary>
        /// Hole, Outline and Perforation are typed as IGraphicsPen, so callers see only the
        /// interface; each is opaque with thickness 0.01.
        /// </summary>
        public static readonly IGraphicsPen Hole = new GraphicsPen(0, 255, 0, 0.01);
        public static readonly IGraphicsPen Outline = new GraphicsPen(255, 0, 0, 0.01);
        public static readonly IGraphicsPen Perforation = new GraphicsPen(128, 0, 128, 0.01);

        /// <summary>
        /// Returns a new instance on each call, so changes to it stay local, unlike the shared
        /// static fields.
        /// </summary>
        public static GraphicsPen Black(double thickness)
        {
            return new GraphicsPen(0, 0, 0, thickness);
        }

        public GraphicsPen(int a, int r, int g, int b, double thickness)
        {
            A = a;
            R = r;
            G = g;
            B = b;
            Thickness = thickness;
        }

        public GraphicsPen(int r, int g, int b, double thickness)
            : this(255, r, g, b, thickness)
        {
        }

        public int A { get; set; }

        public int R { get; set; }

        public int G { get; set; }

        public int B { get; set; }

        public double Thickness { get; set; }
    }
}
