using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public abstract class HoleComponentRendererBase<TSettings> : ComponentPositionCalculatorBase, IGridComponentRenderer where TSettings : IHoleSettings
    {
        public abstract bool IsSupported(IComponentSettings settings);

        protected abstract void RenderShape(IGraphicsWrapper graphics, TSettings settings, double size, double dotsPerMillimeter);

        protected HoleComponentRendererBase(ICellPaddingOffsetCalculator cellPaddingOffsetCalculator) : base(cellPaddingOffsetCalculator)
        {
        }

        protected virtual double CalculateSizeInMillimeters(TSettings settings)
        {
            return settings.HoleSize;
        }

        /// <summary>
        /// Rotates the drawing about the centre of a size-by-size square: shift to the centre,
        /// rotate, then shift back. With size 20 it turns about the point (10, 10).
        /// </summary>
        protected static void RotateAroundCenter(IGraphicsWrapper graphics, double size, int angle)
        {
            var xy = size / 2;
            graphics.TranslateTransform(xy, xy);
            // The rotation is applied at the origin, which lies at the square's centre after the
            // first translation.
            graphics.RotateAtTransform(angle, GraphicsPoint.Zero);
            graphics.TranslateTransform(-xy, -xy);
        }
    }
}
