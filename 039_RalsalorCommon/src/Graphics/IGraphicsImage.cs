/*
 * Image with a float size; the covariant generic form also returns the underlying image object.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsImage
    {
        float Width { get; }
        float Height { get; }
    }

    public interface IGraphicsImage<out T> : IGraphicsImage
    {
        T GetImage();
    }
}
