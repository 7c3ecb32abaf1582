/*
 * Contract for a settable rectangle with double position and size.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsRect
    {
        double X { get; set; }
        double Y { get; set; }
        double Width { get; set; }
        double Height { get; set; }
    }
}
