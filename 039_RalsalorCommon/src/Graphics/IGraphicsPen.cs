/*
 * Contract for a stroke colour as ARGB integer parts plus a thickness.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsPen
    {
        int A { get; set; }
        int R { get; set; }
        int G { get; set; }
        int B { get; set; }
        double Thickness { get; set; }
    }
}
