/*
 * Contract for a settable two-dimensional point with double coordinates.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsPoint
    {
        double X { get; set; }
        double Y { get; set; }
    }
}
