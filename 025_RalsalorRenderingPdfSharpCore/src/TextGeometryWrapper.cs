/*
 * Measures and outlines text through SixLabors.Fonts, keeping the results in one 72 DPI space. The
 * measurements are made at the options' own DPI and then scaled by 72 divided by that DPI. Glyph
 * outlines are generated with a copy of the options whose DPI is set to 72, so outlines and
 * measurements come out at the same scale.
 */
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.Fonts;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class TextGeometryWrapper : ITextGeometryWrapper
    {
        /// <summary>
        /// At 72 DPI one unit is one point, the PDF drawing unit.
        /// </summary>
        private const float TargetResolution = 72;

        public FontRectangle MeasureSize(string content, TextOptions options)
        {
            return ScaleFontRectangle(TextMeasurer.MeasureSize(content, options), options);
        }

        public FontRectangle MeasureBounds(string content, TextOptions options)
        {
            return ScaleFontRectangle(TextMeasurer.MeasureBounds(content, options), options);
        }

        public FontRectangle MeasureAdvance(string content, TextOptions options)
        {
            return ScaleFontRectangle(TextMeasurer.MeasureAdvance(content, options), options);
        }

        public IPathCollection GenerateGlyphs(string content, double x, double y, TextOptions options)
        {
            // A copy is made so the caller's options keep their own DPI.
            var targetOptions =
                new TextOptions(options) {Dpi = TargetResolution};

            return TextBuilder.GenerateGlyphs(content, targetOptions);
        }

        private static float CalculateResolutionAdjustmentFactor(TextOptions options)
        {
            // Example: with a DPI of 300 the factor is 0.24. A DPI of zero would divide by zero,
            // giving an infinite factor.
            return TargetResolution / options.Dpi;
        }

        /// <summary>
        /// Position and size are both multiplied by the factor, so a 100 by 50 rectangle at 300 DPI
        /// becomes 24 by 12.
        /// </summary>
        private static FontRectangle ScaleFontRectangle(FontRectangle fontRectangle, TextOptions options)
        {
            var factor = CalculateResolutionAdjustmentFactor(options);
            return new FontRectangle(
                fontRectangle.X * factor, fontRectangle.Y * factor, fontRectangle.Width * factor,
                fontRectangle.Height * factor);
        }
    }
}
