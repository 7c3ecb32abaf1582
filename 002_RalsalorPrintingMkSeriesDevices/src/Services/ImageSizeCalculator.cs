/*
 * Measures text in pixels at 300 dpi and places items inside grid cells. CalculateSize splits the
 * normalised text into symbol strings and measures each one with either the symbol font or the
 * regular font. It sums the rounded-up widths and keeps the tallest height; electric symbols in
 * the middle of the text are measured tighter and trimmed. CalculateTextLocation scales the width
 * by the font width factor and then uses CalculateItemLocation. That method swaps width and height
 * for east and west orientations and offsets the item by its alignment. CalculateOrientation
 * returns the opposite direction when asked to rotate.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using Ralsalor.Core.MarkerComponents;
    
    public class ImageSizeCalculator : IImageSizeCalculator
    {
        private readonly ITextSpliterService _textSpliterService;
        /// <summary>
        /// Width factors per FontWidth. For example, a 200 px measure becomes 150 px for Narrow and
        /// 300 px for Wide. A FontWidth missing from the map makes CalculateTextLocation throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<FontWidth, decimal> _fontScaleMap = new Dictionary<FontWidth, decimal>
                                                                                {
                                                                                    {FontWidth.Normal, 1m},
                                                                                    {FontWidth.Narrow, 0.75m},
                                                                                    {FontWidth.Wide, 1.5m}
                                                                                };
        /// <summary>
        /// Each orientation maps to its opposite, so a rotation here is a half turn.
        /// </summary>
        private readonly IDictionary<Orientation, Orientation> _orientationMap = new Dictionary<Orientation, Orientation>
                                                                                       {
                                                                                           {Orientation.North, Orientation.South},
                                                                                           {Orientation.South, Orientation.North},
                                                                                           {Orientation.East, Orientation.West},
                                                                                           {Orientation.West, Orientation.East},
                                                                                       };


        public ImageSizeCalculator(ITextSpliterService textSpliterService)
        {
            _textSpliterService = textSpliterService;
        }
        
        public FontArea CalculateSize(FontStyle fontStyle, string text)
        {
            var normalizedText = NormalizeTextWhiteSpace(text);

            // The 1×1 bitmap only supplies a Graphics at 300 dpi for measuring. The rendering
            // settings below are the same ones the resize in ImageConverter uses.
            var bmp = new Bitmap(1, 1, PixelFormat.Format24bppRgb);
            bmp.SetResolution(300, 300);
            using (var g = Graphics.FromImage(bmp))
            {
                g.PageUnit = GraphicsUnit.Pixel;
                g.Clear(Color.White);
                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;

                // GDI+ drops trailing spaces from measurements by default, so this flag makes them
                // count towards the width.
                var standardStringFormat = new StringFormat(StringFormat.GenericDefault)
                                               {
                                                   FormatFlags = StringFormatFlags.MeasureTrailingSpaces
                                               };
                // The typographic format adds no extra padding around the glyphs. It is used only
                // for the electric symbols chosen below.
                var typographicStringFormat = new StringFormat(StringFormat.GenericTypographic)
                                                  {
                                                      FormatFlags = StringFormatFlags.MeasureTrailingSpaces
                                                  };

                var currentMaxHeight = 0;
                var currentWidth = 0;
                var textArray = _textSpliterService.SplitToSymbolsTextStrings(normalizedText);
                for(var i = 0; i < textArray.Count; i++)
                {
                    var symbol = textArray[i];
                    var isElectricSymbol = SymbolHelper.IsElectricSymbol(symbol[0]); 
                    // Only electric symbols that are neither the first nor the last string get the
                    // tighter measuring and the trim. An electric symbol at either end keeps the
                    // default padding.
                    var skipFrontWhiteSpace = isElectricSymbol && i != 0 && (i != (textArray.Count - 1));
                    var used = isElectricSymbol ? fontStyle.SymbolFont : fontStyle.Font;
                    var format = skipFrontWhiteSpace ? typographicStringFormat : standardStringFormat;

                    // An unbounded layout size keeps MeasureString from wrapping, so each result
                    // is a single-line extent.
                    var symbolSize = g.MeasureString(symbol, used,
                                                     new SizeF {Height = Single.MaxValue, Width = Single.MaxValue},
                                                     format);

                    // Each part is rounded up before combining. For example, heights 14.2 and 15.1
                    // give a height of 16.
                    currentMaxHeight = Math.Max(currentMaxHeight, (int) Math.Ceiling(symbolSize.Height));

                    // Widths are rounded up per part before summing. For example, 10.2 and 5.5
                    // give 11 + 6 = 17, not 16.
                    currentWidth += (int) Math.Ceiling(symbolSize.Width);

                    if(skipFrontWhiteSpace)
                    {
                        // The trim depends on the string length: a one-character symbol removes 11
                        // px, and a three-character one removes 9 px.
                        currentWidth -= 12 - symbol.Length;
                    }
                }

                return new FontArea(currentMaxHeight, currentWidth);                     
            }
        }

        private static string NormalizeTextWhiteSpace(string text)
        {
            // Text ending in a newline gets an X appended so the trailing empty line is measured
            // with height. For example, "A" followed by a newline becomes that text plus "X". A
            // null text skips this branch, because the null length comparison is false.
            if((text?.Length >= 2) && (text.Substring(text.Length - 2, 2) == Environment.NewLine))
            {
                return text +  'X';
            }

            // Null, empty or whitespace-only text is measured as "X", so the result still has the
            // height of one character.
            return string.IsNullOrWhiteSpace(text) ? "X" : text;
        }

        public Orientation CalculateOrientation(Orientation sourceOrientation, bool rotate)
        {
            // An orientation not in the map throws KeyNotFoundException, but only when rotate is
            // true.
            return rotate ? _orientationMap[sourceOrientation] : sourceOrientation;
        }

        public ItemLocation CalculateTextLocation(ICellDimension cellDimension, int height, int width, ITextBoxSettings textBoxSettings, Orientation orientation) 
        {
            var scaledWidth = (int) (width * _fontScaleMap[textBoxSettings.FontWidth]);

            return CalculateItemLocation(cellDimension, height, scaledWidth, textBoxSettings, orientation);
        }

        public ItemLocation CalculateItemLocation(ICellDimension cellDimension, int height, int width, IGridComponentSettings gridComponentSettings, Orientation orientation)
        {
            // For North or South, width is placed across the cell and height along it. For East or
            // West they swap, so the item is laid out turned a quarter. For example, an East item
            // 40 wide and 10 high, centred in a cell 100 wide, gets a left offset of (100 − 10) /
            // 2 = 45.
            var verticalMeasure = orientation == Orientation.North || orientation == Orientation.South ? width : height;
            var horizontalMeasure = orientation == Orientation.North || orientation == Orientation.South ? height : width;

            var left = cellDimension.Left + CalculateLeftOffset(verticalMeasure, cellDimension.Width, gridComponentSettings.Alignment);
            var top = cellDimension.Top + CalculateTopOffset(horizontalMeasure, cellDimension.Height, gridComponentSettings.VAlignment);
            return new ItemLocation(top, left);
        }

        /// <summary>
        /// Any alignment other than Centered or Right gives 0. An item wider than the cell gets a
        /// negative offset, such as (50 − 60) / 2 = −5, so it spreads evenly over both edges.
        /// </summary>
        private static int CalculateLeftOffset(int fontAreaFontWidthPx, int width, Alignment alignment)
        {
            switch(alignment)
            {
                case Alignment.Centered:
                    return (width - fontAreaFontWidthPx)/2;
                case Alignment.Right:
                    return width - fontAreaFontWidthPx;
            }

            return 0;
        }

        /// <summary>
        /// Any alignment other than Middle or Bottom gives 0. Integer division rounds the centred
        /// offset towards zero, so for 15 px of spare height the offset is 7.
        /// </summary>
        private static int CalculateTopOffset(int fontAreaFontHeightPx, int height, VAlignment vAlignment)
        {
            switch(vAlignment)
            {
                case VAlignment.Middle:
                    return (height - fontAreaFontHeightPx)/2;
                case VAlignment.Bottom:
                    return height - fontAreaFontHeightPx;
            }

            return 0;
        }
    }
}
