/*
 * Computes the pixel size of a possibly multi-line text by splitting it into lines, cutting each
 * line into symbol and normal substrings, and measuring each substring with a graphics object
 * created at the font's resolution. Widths add up within a line and the widest line wins; line
 * heights are the tallest piece per line, summed over all lines. Blank or newline-terminated text
 * is padded with an "X" so every line is measured with a real height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class TextSizeCalculator : ITextSizeCalculator
    {
        private readonly ITextSpliterService _textSplitterService;
        private readonly IDetermineSymbolService _determineSymbolService;
        private readonly IGraphicsFactory _graphicsFactory;

        public TextSizeCalculator(
            ITextSpliterService textSplitterService,
            IGraphicsFactory graphicsFactory,
            IDetermineSymbolService determineSymbolService)
        {
            _textSplitterService = textSplitterService;
            _graphicsFactory = graphicsFactory;
            _determineSymbolService = determineSymbolService;
        }

        public FontArea CalculateSize(IFontStyle fontStyle, string text)
        {
            return CalculateSize(fontStyle, text, false);
        }

        public FontArea CalculateSize(IFontStyle fontStyle, string text, bool useTypographicFormatForText)
        {
            float dpi = (float)fontStyle.Resolution.DotsPerInch;
            // The measurement graphics is built at the font's own DPI and disposed once all lines
            // are measured.
            using (var graphics = _graphicsFactory.CreateGraphicsForMeasurement(dpi))
            {
                graphics.SetHighResolution();
                int fontWidthPx = 0;
                int fontHeightPx = 0;
                // For example, lines measured at 20x10 and 40x12 give a width of 40 and a height
                // of 22.
                foreach (var normalizedLine in SplitIntoNormalizedLines(text))
                {
                    int localFontWidthPx = 0;
                    int localFontHeightPx = 0;
                    var substrings = _textSplitterService.SplitToSymbolsTextStrings(normalizedLine);
                    for (int i = 0; i < substrings.Count; i++)
                    {
                        var substring = substrings[i];
                        var isSymbol = _determineSymbolService.IsSymbol(substring[0]);
                        // Only a symbol with text on both sides counts as electric; for substrings
                        // "A", "~", "B" the middle one is, but a symbol at the start or end of a
                        // line is measured as a plain symbol.
                        var isElectricSymbol = isSymbol && i != 0 && i != substrings.Count - 1;
                        var fontArea = graphics.MeasureString(new TextPart(isSymbol ? TextTypes.Symbol : TextTypes.Normal, substring), fontStyle, isElectricSymbol, useTypographicFormatForText);
                        localFontWidthPx += (int)Math.Ceiling(fontArea.Width);
                        if (isElectricSymbol)
                        {
                            // For example, a three-character electric symbol measured at 40 px
                            // adds 40 and then subtracts 9, leaving 31.
                            localFontWidthPx -= 12 - substring.Length;
                        }
                        // The widest running width seen in any line becomes the result width.
                        if(localFontWidthPx > fontWidthPx)
                        {
                            fontWidthPx = localFontWidthPx;
                        }
                        localFontHeightPx = Math.Max(localFontHeightPx, (int)Math.Ceiling(fontArea.Height));
                    }
                    // Each line contributes the height of its tallest substring.
                    fontHeightPx += localFontHeightPx;
                }
                return new FontArea(fontHeightPx, fontWidthPx);
            }
        }


        /// <summary>
        /// The whole text is normalized first so that a trailing newline yields a final measurable
        /// line; each line is normalized again so blank lines become "X".
        /// </summary>
        private static IEnumerable<string> SplitIntoNormalizedLines(string text)
        {
            return NormalizeTextWhiteSpace(text)
                .Split(new[] {Environment.NewLine}, StringSplitOptions.None)
                .Select(NormalizeTextWhiteSpace)
                .ToArray();
        }

        private static string NormalizeTextWhiteSpace(string text)
        {
            // Text ending in a newline gets an "X" appended, so the empty last line after the
            // split still has a height.
            if (text?.Length >= 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
            {
                return text + 'X';
            }

            // Null, empty or whitespace-only text becomes "X"; a blank line between "a" and "b" is
            // therefore measured as "X".
            if (string.IsNullOrWhiteSpace(text))
            {
                return "X";
            }

            return text;
        }
    }
}
