/*
 * Settable holder for the six IGraphicsMatrix values; a new instance has all six at 0.0, not
 * identity values.
 */
namespace Ralsalor.Common.Graphics
{
    public class GraphicsMatrix : IGraphicsMatrix
    {
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }
}
