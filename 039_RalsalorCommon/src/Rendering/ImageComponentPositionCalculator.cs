/*
 * Places an image component. The image is scaled from the navigator resolution to the target
 * resolution and optionally fitted to its grid cell. IImageSizeCalculator then gives its location
 * in the cell, which becomes a rotation angle, a uniform scale and a translation. The returned
 * ComponentPosition also carries the scaled pixel size.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using System.Collections.Generic;

namespace Ralsalor.Common.Rendering
{
    public class ImageComponentPositionCalculator : ComponentPositionCalculatorBase, IImageComponentPositionCalculator
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IResolution _navigatorResolution;
        private readonly IImageComponentAutoSizeCalculator _imageComponentAutoSizeCalculator;

        public ImageComponentPositionCalculator(IImageSizeCalculator imageSizeCalculator,
                                                IResolution navigatorResolution,
                                                ICellPaddingOffsetCalculator cellPaddingOffsetCalculator,
                                                IImageComponentAutoSizeCalculator imageComponentAutoSizeCalculator) : base(cellPaddingOffsetCalculator)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _navigatorResolution = navigatorResolution;
            _imageComponentAutoSizeCalculator = imageComponentAutoSizeCalculator;
        }

        public IComponentPosition Calculate(IImageSettings settings, IList<IGridComponentSettings> components,
                                            IMarkerGridDimension gridDimension, IMediaSettings mediaSettings,
                                            bool componentRotation, IResolution resolution)
        {
            var cellDimension = ComponentPositionCalculatorBase.GetCellDimension(gridDimension, settings);
            // Example: a target of 12 dots per millimetre against a navigator of 8 gives a factor
            // of 1.5, so a 200 by 100 image becomes 300 by 150 pixels.
            var factor = (float)(resolution.DotsPerMillimeter / _navigatorResolution.DotsPerMillimeter);

            if (settings.AutoSize)
            {
                // With AutoSize, the cell-fit ratio is multiplied into the same factor, so ScaleX,
                // ScaleY, width and height all include it.
                factor *= (float)_imageComponentAutoSizeCalculator.CalculateRatio(cellDimension, settings.ImageWidth, settings.ImageHeight, settings.Orientation);
            }
            // The int casts truncate, so fractional pixels are dropped.
            var width = (int)(settings.ImageWidth * factor);
            var height = (int)(settings.ImageHeight * factor);
            // Both this call and CalculateStartPoint take height before width.
            var item = _imageSizeCalculator.CalculateItemLocation(cellDimension, height, width,
                                                                  settings, settings.Orientation);
            var gridCenterPoint = new GraphicsPoint(item.ItemLeftPx - mediaSettings.MarginLeft, item.ItemTopPx - mediaSettings.MarginTop);

            var rotationAngle = ComponentPositionCalculatorBase.CalculateAngle(settings.Orientation, componentRotation);
            var topLeftPoint = CalculateStartPoint(gridCenterPoint, height, width, rotationAngle, settings, components, resolution);

            return new ComponentPosition
            {
                RotationAngle = rotationAngle,
                ScaleX = factor,
                ScaleY = factor,
                TranslationX = (float)topLeftPoint.X,
                TranslationY = (float)topLeftPoint.Y,
                Width = width,
                Height = height,
            };
        }
    }
}
