/*
 * Contract for a colour given as separate alpha, red, green and blue integers.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsBrush
    {
        int A { get; set; }
        int R { get; set; }
        int G { get; set; }
        int B { get; set; }
    }
}
