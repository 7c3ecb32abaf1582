/*
 * Measures text and places text and other grid items inside their cells. The text size comes from
 * a measuring graphics object created at the font's DPI. The item position is an offset from the
 * cell's top-left corner, set by alignment. For vertical orientations the item's width and height
 * are swapped first. Narrow font widths shrink the measured width before placement.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class ImageSizeCalculator : IImageSizeCalculator
    {
        private readonly IGraphicsFactory _graphicsFactory;
        private readonly ITextLinesInformationFactory _textLinesInformationFactory;
        /// <summary>
        /// Narrower fonts take less horizontal space in layout: SemiNarrow scales measured width by
        /// 0.75, Narrow by 0.5; a FontWidth missing from the map throws.
        /// </summary>
        private readonly IDictionary<FontWidth, decimal> _fontScaleMap = new Dictionary<FontWidth, decimal>
        {
            [FontWidth.Standard] = 1.0m,
            [FontWidth.SemiNarrow] = 0.75m,
            [FontWidth.Narrow] = 0.5m
        };

        /// <summary>
        /// Rotation toggles the mirrored form of an orientation. An orientation missing from this
        /// map throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<Orientation, Orientation> _orientationMap = new Dictionary<Orientation, Orientation>
        {
            [Orientation.Horizontal] = Orientation.HorizontalMirrored,
            [Orientation.HorizontalMirrored] = Orientation.Horizontal,
            [Orientation.Vertical] = Orientation.VerticalMirrored,
            [Orientation.VerticalMirrored] = Orientation.Vertical
        };

        public ImageSizeCalculator(IGraphicsFactory graphicsFactory, ITextLinesInformationFactory textLinesInformationFactory)
        {
            _textLinesInformationFactory = textLinesInformationFactory;
            _graphicsFactory = graphicsFactory;
        }

        public ITextLinesInformation CalculateTextSize(ITextModelBase textModel, IFontStyle fontStyle)
        {
            var dotsPerInch = (float) fontStyle.Resolution.DotsPerInch;
            // The measuring graphics object is disposed once the line information has been built.
            using (var graphicsWrapper = _graphicsFactory.CreateGraphicsForMeasurement(dotsPerInch))
            {
                return _textLinesInformationFactory.CreateFor(graphicsWrapper, fontStyle, textModel);
            }
        }

        public Orientation CalculateOrientation(Orientation sourceOrientation, bool rotate)
        {
            if (!rotate)
            {
                return sourceOrientation;
            }

            return _orientationMap[sourceOrientation];
        }

        public ItemLocation CalculateTextLocation(ICellDimension cellDimension, int height, int width, ITextBoxSettings textBoxSettings, Orientation orientation)
        {
            // Example: a measured width of 101 with a Narrow font gives 50.5, and the ceiling
            // makes it 51.
            var fontWidthPx = (int) Math.Ceiling(width * _fontScaleMap[textBoxSettings.FontWidth]);

            return CalculateItemLocation(cellDimension, height, fontWidthPx, textBoxSettings, orientation);
        }

        public ItemLocation CalculateItemLocation(ICellDimension cellDimension, int height, int width, IGridComponentSettings gridComponentSettings, Orientation orientation)
        {
            // Turned content takes up its width along the cell's height, so the two are swapped
            // for vertical orientations.
            var fontHeightPx = orientation == Orientation.Horizontal ||
                               orientation == Orientation.HorizontalMirrored
                ? height
                : width;
            var fontWidthPx = orientation == Orientation.Horizontal ||
                              orientation == Orientation.HorizontalMirrored
                ? width
                : height;

            var textLeft = cellDimension.Left + CalculateLeftOffset(fontWidthPx, cellDimension.Width, gridComponentSettings.Alignment);
            // ItemLocation takes the top coordinate first and the left coordinate second.
            return new ItemLocation(cellDimension.Top + CalculateTopOffset(fontHeightPx, cellDimension.Height, gridComponentSettings.VAlignment), textLeft);
        }

        private static int CalculateLeftOffset(int fontAreaFontWidthPx, int width, Alignment alignment)
        {
            switch (alignment)
            {
                // Only Center is centered here; CenterAll and Left both give zero offset.
                case Alignment.Center:
                    // Integer division rounds toward zero: a cell width of 101 and content of 50
                    // give an offset of 25. Content wider than the cell gives a negative offset.
                    return (width - fontAreaFontWidthPx) / 2;
                case Alignment.Right:
                    return (width - fontAreaFontWidthPx);
                default:
                    return 0;
            }
        }

        private static int CalculateTopOffset(int fontAreaFontHeightPx, int height, VAlignment vAlignment)
        {
            switch (vAlignment)
            {
                case VAlignment.Center:
                    return (height - fontAreaFontHeightPx) / 2;
                case VAlignment.Bottom:
                    return height - fontAreaFontHeightPx;
                // Top and any other value put the content at the cell's top edge.
                default:
                    return 0;
            }
        }
    }
}
