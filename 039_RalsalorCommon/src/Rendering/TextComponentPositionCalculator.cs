/*
 * Computes how a text box is placed: a horizontal scale from the font width, width and height
 * rounded up to whole pixels, a rotation angle from the base class, and a translation. The
 * translation starts from the text location the image size calculator gives for the box's cell and
 * removes the media's left and top margins. The base CalculateStartPoint then adjusts it using the
 * scaled width. Each step is a virtual method that a subclass can override.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class TextComponentPositionCalculator : ComponentPositionCalculatorBase, ITextComponentPositionCalculator
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;

        /// <summary>
        /// Horizontal scale factors for each font width; a FontWidth missing from this map makes
        /// CalculateScaleX throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<FontWidth, float> _scaleDictionary = new Dictionary<FontWidth, float>
        {
            { FontWidth.Standard, 1f },
            { FontWidth.SemiNarrow, 0.75f },
            { FontWidth.Narrow, 0.5f }
        };

        public TextComponentPositionCalculator(IImageSizeCalculator imageSizeCalculator, ICellPaddingOffsetCalculator cellPaddingOffsetCalculator) : base(cellPaddingOffsetCalculator)
        {
            _imageSizeCalculator = imageSizeCalculator;
        }

        public IComponentPosition Calculate(ITextBoxSettings settings, IList<IGridComponentSettings> components, double width, double height, IMarkerGridDimension gridDimension, IMediaSettings mediaSettings, bool componentRotation)
        {
            var scaleX = CalculateScaleX(settings.FontWidth);
            var calculatedHeight = CalculateHeight(height);
            var calculatedWidth = CalculateWidth(width);
            var rotationAngle = CalculateRotationAngle(settings.Orientation, componentRotation);
            var startPoint = CalculatePosition(settings, components, calculatedWidth, calculatedHeight, scaleX, rotationAngle, gridDimension, mediaSettings);

            // ScaleY stays 1, and Width is the unscaled rounded width, even though positioning
            // used the width multiplied by ScaleX.
            return new ComponentPosition
            {
                RotationAngle = rotationAngle,
                ScaleX = scaleX,
                ScaleY = 1,
                TranslationX = (float)startPoint.X,
                TranslationY = (float)startPoint.Y,
                Width = (float)calculatedWidth,
                Height = (float)calculatedHeight
            };
        }

        protected virtual double CalculateWidth(double width)
        {
            // Rounds up to a whole number, so 10.2 becomes 11 and the later int casts in
            // CalculatePosition lose nothing.
            return (int)Math.Ceiling(width);
        }
        
        protected virtual double CalculateHeight(double height)
        {
            return (int)Math.Ceiling(height);
        }

        protected virtual float CalculateScaleX(FontWidth fontWidth)
        {
            return _scaleDictionary[fontWidth];
        }

        protected virtual int CalculateRotationAngle(Orientation orientation, bool componentRotation)
        {
            return CalculateAngle(orientation, componentRotation);
        }

        protected virtual IGraphicsPoint CalculatePosition(
            ITextBoxSettings settings,
            IList<IGridComponentSettings> components,
            double width,
            double height,
            float scaleX,
            int angle,
            IMarkerGridDimension gridDimension,
            IMediaSettings mediaSettings)
        {
            var calculatedWidth = (int)width;
            var calculatedHeight = (int)height;

            var cellDimension = GetCellDimension(gridDimension, settings);
            var itemLocation = _imageSizeCalculator.CalculateTextLocation(cellDimension, calculatedHeight, calculatedWidth, settings, settings.Orientation);
            // Subtracting the margins makes the point relative to the media's left and top margins
            // instead of its edge.
            var startPointWithoutMargin = new GraphicsPoint(itemLocation.ItemLeftPx - mediaSettings.MarginLeft, itemLocation.ItemTopPx - mediaSettings.MarginTop);

            // The width passed on is scaled to match the compressed drawing; for example, 11
            // pixels with Narrow gives 5.5.
            return CalculateStartPoint(startPointWithoutMargin, calculatedHeight, calculatedWidth * scaleX, angle, settings, components, mediaSettings.Resolution);
        }
    }
}
