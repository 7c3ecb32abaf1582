/*
 * Six settable values taken by IGraphicsWrapper.MultiplyTransform: a 2×2 part plus X and Y
 * offsets.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsMatrix
    {
        double M11 { get; set; }
        double M12 { get; set; }
        double M21 { get; set; }
        double M22 { get; set; }
        double OffsetX { get; set; }
        double OffsetY { get; set; }
    }
}
