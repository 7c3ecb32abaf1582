/*
 * Measures and draws text for PdfSharpCore XGraphics with System.Drawing (GDI+) fonts. Measuring
 * runs on a Graphics over a reusable 1×1 bitmap, or on the bounds of a shared GraphicsPath.
 * Drawing rasterizes the text into a bitmap of the reserved size and encodes it as PNG. The image
 * is placed on the XGraphics after scaling by the inverse dots per millimetre and translating to
 * the target position. Each method turns the IFontStyle into a GDI+ style, family, pixel size and
 * StringFormat the same way. The path field is reset and refilled per call, so calls on one
 * instance must not overlap.
 */
using PdfSharpCore.Drawing;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Text;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
using Color = System.Drawing.Color;
using Graphics = System.Drawing.Graphics;
using Bitmap = System.Drawing.Bitmap;
using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class TextGraphicsWrapperDrawing : ITextGraphicsWrapper
    {
        private readonly Bitmap bitmap;
        private readonly FontFamily ralsalorFontFamily;
        /// <summary>
        /// Inverse of dots per millimetre; at 8 dots/mm it is 0.125, so a 200-pixel-wide bitmap is
        /// drawn 25 units wide.
        /// </summary>
        private readonly double conversionFactor;

        private readonly GraphicsPath path = new GraphicsPath();

        public TextGraphicsWrapperDrawing(IRalsalorFontFamilyProvider ralsalorFontFamilyProvider, IResolution resolution)
        {
            conversionFactor = 1.0 / (double)resolution.DotsPerMillimeter;

            // Graphics.FromImage needs an image to measure on; its DPI is set to the printer
            // resolution.
            bitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bitmap.SetResolution((int)resolution.DotsPerInch, (int)resolution.DotsPerInch);

            this.ralsalorFontFamily = ralsalorFontFamilyProvider.RalsalorSymbolFont<FontFamily>();
        }

        public IGraphicsRect MeasureString(XGraphics graphics, XBrush brush, ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic)
        {
            FontStyle drawingFontStyle = CreateFontStyle(fontStyle);
            var drawingFontFamily = ChoseFontFamily(textPart.Type, fontStyle);
            // Font size in pixels, FontSizeInMm times the resolution's millimetre factor; 3 mm
            // with a factor of 12 gives 36 px, matching GraphicsUnit.Pixel below.
            float fontSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
            Font drawingFont = new Font(drawingFontFamily, fontSize, drawingFontStyle, GraphicsUnit.Pixel);

            var format = DetermineStringFormat(optimize, forceTypographic);
            // Measure of empty string does not work. We will use whitespace instead.
            string toMeasure = string.IsNullOrEmpty(textPart.Text) ? " " : textPart.Text;

            using (Graphics graphicsDrawing = Graphics.FromImage(bitmap))
            {
                // The unbounded layout size keeps GDI+ from wrapping, so the result is the
                // single-line layout box rather than the ink extent.
                var measure = graphicsDrawing.MeasureString(toMeasure, drawingFont, new SizeF(float.MaxValue, float.MaxValue), format);

                return new GraphicsRect(measure.Width, measure.Height);
            }
        }

        public IGraphicsRect MeasureStringBoundingBox(XGraphics graphics, XBrush brush, ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic)
        {
            FontStyle drawingFontStyle = CreateFontStyle(fontStyle);
            var drawingFontFamily = ChoseFontFamily(textPart.Type, fontStyle);
            float fontSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
            var format = DetermineStringFormat(optimize, forceTypographic);

            // The shared path is cleared first so glyphs from earlier calls do not widen the
            // bounds; unlike MeasureString, GetBounds gives the tight outline box, whose X and Y
            // can be offsets from the origin.
            path.Reset();
            path.FillMode = FillMode.Winding;
            // Measure of empty string does not work. We will use whitespace instead.
            string toMeasure = string.IsNullOrEmpty(textPart.Text) ? " " : textPart.Text;
            path.AddString(toMeasure, drawingFontFamily, (int)drawingFontStyle, fontSize, Point.Empty, format);
            var bounds = path.GetBounds();

            return new GraphicsRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        public void DrawString(XGraphics graphics, XBrush brush, ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic)
        {
            // Null or empty text draws nothing and leaves the XGraphics transform untouched.
            if (string.IsNullOrEmpty(textInformation.Text))
            {
                return;
            }

            var fontStyle = textInformation.FontStyle;
            FontStyle drawingFontStyle = CreateFontStyle(fontStyle);
            var drawingFontFamily = ChoseFontFamily(textInformation.Type, fontStyle);
            float fontSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
            Font drawingFont = new Font(drawingFontFamily, fontSize, drawingFontStyle, GraphicsUnit.Pixel);

            var format = DetermineStringFormat(optimize, forceTypographic);

            // The reserved size is truncated to whole pixels, and a width or height below 1 makes
            // the Bitmap constructor throw ArgumentException.
            var drawingBitmap = new Bitmap((int)textInformation.ReservedSize.Width, (int)textInformation.ReservedSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            drawingBitmap.SetResolution((int)textInformation.FontStyle.Resolution.DotsPerInch, (int)textInformation.FontStyle.Resolution.DotsPerInch);

            // Only a negative offset is used: with -4 the text is drawn 4 pixels lower so marks
            // above the glyphs are not clipped, and the image is then translated to position.Y −
            // 4, putting the text back in place; a positive offset becomes 0.
            var diacriticsOffset = textInformation.DiacriticsOffset < 0 ? textInformation.DiacriticsOffset : 0;

            using (Graphics graphicsDrawing = ToConfiguredGraphics(drawingBitmap))
            {
                // Text is drawn at the left edge of the bitmap, and the image is translated by X
                // below, so the horizontal position applies once.
                var p = new PointF(0f, (float)-diacriticsOffset);
                graphicsDrawing.DrawString(textInformation.Text, drawingFont, ToDrawingBrush(brush), p, format);
            }

            using (MemoryStream outStream = new MemoryStream())
            {
                drawingBitmap.Save(outStream, System.Drawing.Imaging.ImageFormat.Png);
                outStream.Position = 0;
                // The bytes are kept in an array so the XImage.FromStream factory gets a fresh
                // stream each time it asks.
                var bytes = outStream.ToArray();

                // Scale and translation are applied to the caller's XGraphics and nothing here
                // undoes them; since translation follows the scale, position is given in bitmap
                // pixels.
                graphics.ScaleTransform(conversionFactor, conversionFactor);
                graphics.TranslateTransform(Convert.ToSingle(position.X), System.Convert.ToSingle(position.Y) + (diacriticsOffset));
                using (var img = XImage.FromStream(() => new MemoryStream(bytes)))
                {
                    // Drawn at the bitmap's own pixel size, which the scale turns into target
                    // units.
                    graphics.DrawImage(img, 0, 0, drawingBitmap.Width, drawingBitmap.Height);
                }
            }

            drawingBitmap.Dispose();
        }

        public void DrawStringPath(XGraphics graphics, XBrush brush, ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic)
        {
            // Same steps as DrawString, but the text is filled as a GDI+ path at the bitmap
            // origin, with no diacritics shift and no skip for empty text.
            var fontStyle = textInformation.FontStyle;
            FontStyle drawingFontStyle = CreateFontStyle(fontStyle);
            var drawingFontFamily = ChoseFontFamily(textInformation.Type, fontStyle);
            float fontSize = (float)(fontStyle.FontSizeInMm * (double)fontStyle.Resolution.MillimetersToDpiFactor);
            var format = DetermineStringFormat(optimize, forceTypographic);

            PointF offset = PointF.Empty;

            path.Reset();
            path.FillMode = FillMode.Winding;
            path.AddString(textInformation.Text, drawingFontFamily, (int)drawingFontStyle, fontSize, offset, format);

            var drawingBitmap = new Bitmap((int)textInformation.ReservedSize.Width, (int)textInformation.ReservedSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            drawingBitmap.SetResolution((int)textInformation.FontStyle.Resolution.DotsPerInch, (int)textInformation.FontStyle.Resolution.DotsPerInch);

            using (Graphics graphicsDrawing = ToConfiguredGraphics(drawingBitmap))
            {
                graphicsDrawing.FillPath(ToDrawingBrush(brush), path);
            }

            using (MemoryStream outStream = new MemoryStream())
            {
                drawingBitmap.Save(outStream, System.Drawing.Imaging.ImageFormat.Png);
                outStream.Position = 0;
                var bytes = outStream.ToArray();

                graphics.ScaleTransform(conversionFactor, conversionFactor);
                graphics.TranslateTransform(Convert.ToSingle(position.X), System.Convert.ToSingle(position.Y));
                using (var img = XImage.FromStream(() => new MemoryStream(bytes)))
                {
                    graphics.DrawImage(img, 0, 0, drawingBitmap.Width, drawingBitmap.Height);
                }
            }

            drawingBitmap.Dispose();
        }

        #region Static helpers

        /// <summary>
        /// Combines flags starting from Regular; Bold and Underline set gives Bold | Underline, and
        /// none set gives Regular.
        /// </summary>
        protected static FontStyle CreateFontStyle(IFontStyle fontStyle)
        {
            // Set font style.
            FontStyle drawingFontStyle = FontStyle.Regular;
            if (fontStyle.Bold)
            {
                drawingFontStyle |= FontStyle.Bold;
            }

            if (fontStyle.Italic)
            {
                drawingFontStyle |= FontStyle.Italic;
            }

            if (fontStyle.Underline)
            {
                drawingFontStyle |= FontStyle.Underline;
            }

            return drawingFontStyle;
        }

        /// <summary>
        /// optimize wins: when true the typographic format is returned whatever forceTypographic
        /// is, otherwise forceTypographic picks typographic and false picks the generic default
        /// with near alignment. Both formats measure trailing spaces; the typographic one keeps
        /// only that flag, replacing the flags copied from GenericTypographic.
        /// </summary>
        protected static StringFormat DetermineStringFormat(bool optimize, bool forceTypographic)
        {
            StringFormatFlags desiredFormatFlags = StringFormat.GenericDefault.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
            var typographicFormat = new StringFormat(StringFormat.GenericTypographic)
                                    {
                                        FormatFlags = StringFormatFlags.MeasureTrailingSpaces
                                    };
            var genericDefaultFormat = new StringFormat(StringFormat.GenericDefault)
                                       {
                                           FormatFlags = desiredFormatFlags,
                                           Alignment = StringAlignment.Near
                                       };

            var format = forceTypographic ? typographicFormat : genericDefaultFormat;

            if (!optimize)
            {
                return format;
            }

            return typographicFormat;
        }

        private FontFamily ChoseFontFamily(TextTypes type, IFontStyle fontStyle)
        {
            // Text flagged as Symbol uses the injected symbol font; other text looks up the family
            // by FamilyName.
            return type.HasFlag(TextTypes.Symbol) ? ralsalorFontFamily : new FontFamily(fontStyle.FamilyName);
        }

        private static Graphics ToConfiguredGraphics(Bitmap bitmap)
        {
            Graphics graphicsDrawing = Graphics.FromImage(bitmap);

            // Pixel units make drawing coordinates equal bitmap pixels, which the later XGraphics
            // scale relies on.
            graphicsDrawing.PageUnit = GraphicsUnit.Pixel;
            graphicsDrawing.TextRenderingHint = TextRenderingHint.AntiAlias; //better than clear type for rotation
            graphicsDrawing.InterpolationMode = InterpolationMode.Bilinear;
            graphicsDrawing.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphicsDrawing.SmoothingMode = SmoothingMode.AntiAlias;

            return graphicsDrawing;
        }

        private static Brush ToDrawingBrush(XBrush brush)
        {
            // Only solid brushes work here; any other XBrush type fails the cast with
            // InvalidCastException.
            return new SolidBrush(ToDrawingColor(((XSolidBrush)brush).Color));
        }

        private static Color ToDrawingColor(XColor c)
        {
            // XColor alpha is a 0–1 fraction scaled to 0–255 (0.5 gives 127), while red, green and
            // blue pass through unchanged.
            return Color.FromArgb((int)(c.A * 255), (int)c.R, (int)c.G, (int)c.B);
        }

        #endregion
    }
}
