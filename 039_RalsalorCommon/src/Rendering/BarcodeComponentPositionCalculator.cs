/*
 * Builds the placement of a barcode component: width and height come straight from the settings,
 * the angle comes from the base class's orientation rule, and the translation point is the cell's
 * item location minus the media margins, adjusted by the base class for rotation. Width and height
 * are worked out first because the position step needs them. Every step is a virtual method, so a
 * subclass can replace any one of them. The result always uses a scale of 1.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class BarcodeComponentPositionCalculator : ComponentPositionCalculatorBase, IBarcodeComponentPositionCalculator
    {
        /// <summary>
        /// Finds the item's pixel location inside its grid cell; used only by CalculatePosition.
        /// </summary>
        private readonly IImageSizeCalculator _imageSizeCalculator;

        public BarcodeComponentPositionCalculator(IImageSizeCalculator imageSizeCalculator, ICellPaddingOffsetCalculator cellPaddingOffsetCalculator) :
            base(cellPaddingOffsetCalculator)
        {
            _imageSizeCalculator = imageSizeCalculator;
        }

        public IComponentPosition Calculate(IBarcodeSettings settings,
            IList<IGridComponentSettings> components,
            IMarkerGridDimension gridDimension,
            IMediaSettings mediaSettings,
            bool componentRotation,
            IResolution resolution)
        {
            var width = CalculateWidth(settings);
            var height = CalculateHeight(settings);
            var angle = CalculateRotationAngle(settings.Orientation, componentRotation);
            var point = CalculatePosition(settings, components, width, height, angle, gridDimension, mediaSettings, resolution);

            // Scale stays at 1 because size is carried by Width and Height, and the double values
            // are narrowed to float here.
            return new ComponentPosition
            {
                RotationAngle = angle,
                ScaleX = 1f,
                ScaleY = 1f,
                TranslationX = (float) point.X,
                TranslationY = (float) point.Y,
                Width = (float) width,
                Height = (float) height
            };
        }

        protected virtual double CalculateWidth(IBarcodeSettings settings)
        {
            return settings.BarcodeWidth;
        }

        protected virtual double CalculateHeight(IBarcodeSettings settings)
        {
            return settings.BarcodeHeight;
        }

        protected virtual int CalculateRotationAngle(Orientation orientation, bool componentRotation)
        {
            return CalculateAngle(orientation, componentRotation);
        }

        protected virtual IGraphicsPoint CalculatePosition(IBarcodeSettings settings, IList<IGridComponentSettings> components, double width, double height,
            int angle,
            IMarkerGridDimension gridDimension, IMediaSettings mediaSettings, IResolution resolution)
        {
            var cellDimension = GetCellDimension(gridDimension, settings);
            // Height and width are truncated to int, and height is passed before width, matching
            // the calculator's parameter order.
            var itemLocation = _imageSizeCalculator.CalculateItemLocation(cellDimension, (int) height, (int) width, settings, settings.Orientation);

            // Moves the point from media coordinates into the printable area, e.g. ItemLeftPx 120
            // with MarginLeft 20 gives X 100.
            var startingPoint = new GraphicsPoint(
                itemLocation.ItemLeftPx - mediaSettings.MarginLeft,
                itemLocation.ItemTopPx - mediaSettings.MarginTop
            );

            // The base class shifts the start point according to angle and size, so a rotated
            // barcode still lands in its cell.
            return CalculateStartPoint(startingPoint, height, width, angle, settings, components, resolution);
        }
    }
}
