/*
 * Result of the position calculators: translation, rotation angle, scale factors and size, all as
 * floats.
 */
namespace Ralsalor.Common.Models
{
    public interface IComponentPosition
    {
        float TranslationX { get; }
        float TranslationY { get; }
        float RotationAngle { get; }
        float ScaleX { get; }
        float ScaleY { get; }
        float Width { get; }
        float Height { get; }
    }
}
