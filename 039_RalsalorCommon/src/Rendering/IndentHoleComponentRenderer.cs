/*
 * Draws holes with rectangular notches in their rim. RenderShape draws one quarter arc, rotates
 * the drawing 90 degrees about the centre, and repeats four times. HasIndent decides from the
 * indent type which of the four steps gets a notch. CreateQuarter builds each quarter either as a
 * plain arc or as an arc split by a notch IndentWidth wide that reaches IndentHeight past the
 * circle.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using System;

namespace Ralsalor.Common.Rendering
{
    public class IndentHoleComponentRenderer : HoleComponentRendererBase<IIndentHoleSettings>
    {
        public IndentHoleComponentRenderer(ICellPaddingOffsetCalculator cellPaddingOffsetCalculator) : base(cellPaddingOffsetCalculator)
        {
        }

        public override bool IsSupported(IComponentSettings settings)
        {
            return settings is IIndentHoleSettings;
        }

        protected override double CalculateSizeInMillimeters(IIndentHoleSettings settings)
        {
            // The box grows by the indent height on both sides so the notches fit, and a negative
            // IndentHeight counts as 0. Example: a 5 mm hole with 1 mm indents gives 7 mm.
            return settings.HoleSize + 2 * Math.Max(settings.IndentHeight, 0);
        }

        protected override void RenderShape(IGraphicsWrapper graphics, IIndentHoleSettings settings, double size,
            double dotsPerMillimeter)
        {
            for (int angle = 0; angle < 360; angle += 90)
            {
                var path = CreateQuarter(graphics, settings, dotsPerMillimeter, HasIndent(settings.IndentType, angle));
                graphics.DrawPath(path);
                RotateAroundCenter(graphics, size, 90);
            }
        }

        /// <summary>
        /// Step 0 is the first quarter drawn, and each later step is 90 degrees further on.
        /// Double180 notches opposite quarters, Double90 adjacent ones, Triple all but step 270,
        /// and unknown types none.
        /// </summary>
        private static bool HasIndent(IndentType type, int angle)
        {
            switch (type)
            {
                case IndentType.Single:
                    return angle == 0;
                case IndentType.Double180:
                    return angle == 0 || angle == 180;
                case IndentType.Double90:
                    return angle == 0 || angle == 90;
                case IndentType.Triple:
                    return angle != 270;
                case IndentType.Quadruple:
                    return true;
                default:
                    return false;
            }
        }

        private static IGraphicsPathWrapper CreateQuarter(IGraphicsWrapper graphics, IIndentHoleSettings settings,
            double dotsPerMillimeter, bool hasIndent)
        {
            var indentHeight = Math.Max(settings.IndentHeight, 0) * dotsPerMillimeter;
            var radius = (settings.HoleSize * dotsPerMillimeter / 2);
            // The circle's bounding square is inset by the indent height, leaving room for the
            // notch inside the size box.
            var boundRect = new GraphicsRect(indentHeight, indentHeight, 2 * radius, 2 * radius);
            var path = graphics.CreatePath();

            if (!hasIndent)
            {
                path.AddArc(boundRect, -135, 90);
                return path;
            }

            var jumperHeight = (settings.IndentWidth) * dotsPerMillimeter / 2;
            // angle is half the arc, in radians, that the notch cuts out of the circle. Math.Asin
            // needs IndentWidth no larger than HoleSize.
            var angle = Math.Asin(jumperHeight / radius);
            var indentHeightShift = radius * Math.Cos(angle);
            // Example: radius 50 and jumperHeight 25 give 30 degrees, so the arcs run from -135 to
            // -120 and from -60 to -45, with the notch spanning the 60 degrees between them.
            var indentStartAngle = 45 - angle * 180 / Math.PI;

            var indentXposition = indentHeight + radius - jumperHeight;
            var indentYposition = indentHeight + radius - indentHeightShift;
            // When IndentHeight is zero or negative, the circle touches y=0 and the notch top is
            // placed at minus IndentHeight pixels. For a negative value, that lies inside the
            // circle.
            var indentYTopPosition = indentHeight == 0 ? -settings.IndentHeight * dotsPerMillimeter : 0;

            path.AddArc(boundRect, -135, indentStartAngle);
            path.AddLine(indentXposition, indentYposition, indentXposition, indentYTopPosition);
            path.AddLine(indentXposition, indentYTopPosition, indentXposition + 2 * jumperHeight, indentYTopPosition);
            path.AddLine(indentXposition + 2 * jumperHeight, indentYTopPosition, indentXposition + 2 * jumperHeight,
                indentYposition);
            path.AddArc(boundRect, -45 - indentStartAngle, indentStartAngle);

            return path;
        }
    }
}
