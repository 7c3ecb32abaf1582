using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Shared placement steps for grid components: the component's cell, its rotation angle and
    /// the drawing origin that puts the rotated content at its place in the cell.
    /// </summary>
    public abstract class ComponentPositionCalculatorBase
    {
        private readonly ICellPaddingOffsetCalculator _cellPaddingOffsetCalculator;

        protected ComponentPositionCalculatorBase(ICellPaddingOffsetCalculator cellPaddingOffsetCalculator)
        {
            _cellPaddingOffsetCalculator = cellPaddingOffsetCalculator;
        }

        protected static ICellDimension GetCellDimension(IMarkerGridDimension gridDimension, IGridComponentSettings settings)
        {
            // Indexed as [Row][Col]; a position outside the grid throws.
            return gridDimension.CellsDimension[settings.Row][settings.Col];
        }

        /// <summary>
        /// Clockwise angle in degrees. A rotated component is turned by a further 180 degrees.
        /// </summary>
        protected static int CalculateAngle(Orientation orientation, bool componentRotation)
        {
            int angle;
            switch (orientation)
            {
                case Orientation.Vertical:
                    angle = 270;
                    break;
                case Orientation.HorizontalMirrored:
                    angle = 180;
                    break;
                case Orientation.VerticalMirrored:
                    angle = 90;
                    break;
                default:
                    angle = 0;
                    break;
            }

            return componentRotation ? (angle + 180) % 360 : angle;
        }

        /// <summary>
        /// Turns the top-left point of the content's box in the cell into the origin to rotate
        /// about, then moves it by the cell padding of the component's alignment. Width and height
        /// are the content's own, unrotated size.
        /// </summary>
        protected IGraphicsPoint CalculateStartPoint(IGraphicsPoint point, double height, double width, int angle,
            IGridComponentSettings settings, IList<IGridComponentSettings> components, IResolution resolution)
        {
            var x = point.X;
            var y = point.Y;

            switch (angle)
            {
                case 90:
                    x += height;
                    break;
                case 180:
                    x += width;
                    y += height;
                    break;
                case 270:
                    y += width;
                    break;
            }

            x += _cellPaddingOffsetCalculator.CalculateLeftOffset(settings, components, resolution, settings.Alignment);
            y += _cellPaddingOffsetCalculator.CalculateTopOffset(settings, components, resolution, settings.VAlignment);

            return new GraphicsPoint(x, y);
        }
    }
}
