/*
 * Mutable float translation, rotation angle, per-axis scale and size describing how a component is
 * placed.
 */
namespace Ralsalor.Common.Models
{
    public class ComponentPosition : IComponentPosition
    {
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float RotationAngle { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
}
