/*
 * Draws plain round or square holes. HoleComponentRendererBase positions and rotates the graphics,
 * then calls RenderShape with the hole's pixel size.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class HoleComponentRenderer : HoleComponentRendererBase<IHoleSettings>
    {
        public HoleComponentRenderer(ICellPaddingOffsetCalculator cellPaddingOffsetCalculator) : base(cellPaddingOffsetCalculator)
        {
        }

        public override bool IsSupported(IComponentSettings settings)
        {
            // Indent hole settings also implement IHoleSettings, so they are excluded here and
            // left to IndentHoleComponentRenderer.
            return settings is IHoleSettings && !(settings is IIndentHoleSettings);
        }

        protected override void RenderShape(IGraphicsWrapper graphics, IHoleSettings settings, double size, double dotsPerMillimeter)
        {
            switch (settings.HoleShape)
            {
                case MarkOnline.Core.Enums.HoleShape.Round:
                    graphics.DrawEllipse(0, 0, size, size);
                    break;
                case MarkOnline.Core.Enums.HoleShape.Square:
                    graphics.DrawRectangle(0, 0, size, size);
                    break;
                // Any other hole shape throws NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
