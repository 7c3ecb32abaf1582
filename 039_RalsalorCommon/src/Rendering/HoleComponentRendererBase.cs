/*
 * Render converts the hole size from millimetres to pixels, aligns the hole inside its grid cell,
 * and shifts it by the media margins and the rotation-aware start point. It then sets up a
 * transformed drawing state in which the subclass's RenderShape draws into a size-by-size box
 * whose top-left corner is the origin. Subclasses choose which settings they handle, can enlarge
 * the box through CalculateSizeInMillimeters, and may use RotateAroundCenter to turn it about its
 * middle.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Common.Rendering
{
    public abstract class HoleComponentRendererBase<TSettings> : ComponentPositionCalculatorBase, IGridComponentRenderer where TSettings : IHoleSettings
    {
        public abstract bool IsSupported(IComponentSettings settings);

        protected abstract void RenderShape(IGraphicsWrapper graphics, TSettings settings, double size, double dotsPerMillimeter);

        protected HoleComponentRendererBase(ICellPaddingOffsetCalculator cellPaddingOffsetCalculator) : base(cellPaddingOffsetCalculator)
        {
        }

        /// <summary>
        /// Draws the hole outline with the hole pen, placed in its cell by the cell's alignment.
        /// </summary>
        public void Render(IGraphicsWrapper graphics, IComponentSettings settings, IList<IGridComponentSettings> components,
            IMarkerGridDimension gridDimension, IList<IMarkerData> markerData, IMediaSettings mediaSettings, bool componentRotation)
        {
            var holeSettings = (TSettings)settings;
            var resolution = mediaSettings.Resolution;
            var dotsPerMillimeter = (double)resolution.DotsPerMillimeter;
            // Example: a 5 mm hole at 8 dots per millimetre gives a size of 40 pixels.
            var size = CalculateSizeInMillimeters(holeSettings) * dotsPerMillimeter;
            var cell = GetCellDimension(gridDimension, holeSettings);

            var left = cell.Left - mediaSettings.MarginLeft + CalculateLeftOffset(cell.Width, size, holeSettings.Alignment);
            var top = cell.Top - mediaSettings.MarginTop + CalculateTopOffset(cell.Height, size, holeSettings.VAlignment);
            var angle = CalculateAngle(holeSettings.Orientation, componentRotation);
            // Width and height are both passed as size because the hole occupies a square box.
            var startPoint = CalculateStartPoint(new GraphicsPoint(left, top), size, size, angle, holeSettings, components, resolution);

            // The saved state is restored after RenderShape, so the translation, rotation and
            // brush change do not carry into later drawing. The pen is then set to transparent
            // separately.
            var savedState = graphics.Save();
            graphics.TranslateTransform(startPoint.X, startPoint.Y);
            graphics.RotateAtTransform(angle, GraphicsPoint.Zero);
            graphics.SetBrush(GraphicsBrush.Transparent);
            graphics.SetPen(GraphicsPen.Hole);

            RenderShape(graphics, holeSettings, size, dotsPerMillimeter);

            graphics.Restore(savedState);
            graphics.SetPen(GraphicsPen.Transparent);
        }

        /// <summary>
        /// Example with a cell 100 wide and a size of 40: Left gives 0, Right gives 60, and any
        /// other alignment centres at 30. A hole larger than its cell gives negative offsets.
        /// </summary>
        private static double CalculateLeftOffset(int cellWidth, double size, Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Left:
                    return 0;
                case Alignment.Right:
                    return cellWidth - size;
                default:
                    return (cellWidth - size) / 2;
            }
        }

        /// <summary>
        /// Vertically the same rule holds: Top gives 0, Bottom gives cellHeight minus size, and
        /// anything else centres.
        /// </summary>
        private static double CalculateTopOffset(int cellHeight, double size, VAlignment vAlignment)
        {
            switch (vAlignment)
            {
                case VAlignment.Top:
                    return 0;
                case VAlignment.Bottom:
                    return cellHeight - size;
                default:
                    return (cellHeight - size) / 2;
            }
        }

        protected virtual double CalculateSizeInMillimeters(TSettings settings)
        {
            return settings.HoleSize;
        }

        /// <summary>
        /// Moves to the centre of the size-by-size box, rotates there by angle degrees and moves
        /// back, so later drawing turns about the hole's centre rather than its corner. The
        /// transforms add to any earlier ones.
        /// </summary>
        protected static void RotateAroundCenter(IGraphicsWrapper graphics, double size, int angle)
        {
            var xy = size / 2;
            graphics.TranslateTransform(xy, xy);
            graphics.RotateAtTransform(angle, GraphicsPoint.Zero);
            graphics.TranslateTransform(-xy, -xy);
        }
    }
}
