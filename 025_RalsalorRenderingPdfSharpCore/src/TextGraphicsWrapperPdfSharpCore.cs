/*
 * Turns a text part into measured rectangles and drawn glyph outlines on a PdfSharpCore XGraphics
 * surface, using SixLabors.Fonts for font lookup and measurement. Font sizes arrive in millimetres
 * and are multiplied by the resolution's dots per millimetre, so measurement and glyph paths are
 * in dots. Drawing then scales by the inverse factor back to page units. DrawString and
 * DrawStringPath both build a TextLine through the text line factory and turn its path collection
 * into path wrappers through the path factory. They draw only the wrappers backed by
 * XGraphicsPath. Text types carrying the Underline flag are set in the Ralsalor symbol font
 * instead of the style's family.
 */
using PdfSharpCore.Drawing;
using SixLabors.Fonts;
using System;
using System.Linq;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Rendering.PdfSharpCore.Abstract;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class TextGraphicsWrapperPdfSharpCore : ITextGraphicsWrapper
    {
        private readonly IRalsalorFontFamilyProvider _ralsalorFontFamilyProvider;
        private readonly IPathFactory _pathFactory;
        private readonly ITextLineFactory _textLineFactory;

        /// <summary>
        /// Inverse of _dotsPerMillimeter; scaling by it maps dot coordinates to page units, e.g. 10
        /// dots per mm gives 0.1.
        /// </summary>
        private readonly double _factor;
        private readonly double _dotsPerMillimeter;

        public TextGraphicsWrapperPdfSharpCore(
            IRalsalorFontFamilyProvider ralsalorFontFamilyProvider,
            IPathFactory pathFactory,
            ITextLineFactory textLineFactory,
            IResolution resolution
        )
        {
            _ralsalorFontFamilyProvider = ralsalorFontFamilyProvider;
            _pathFactory = pathFactory;
            _textLineFactory = textLineFactory;
            
            _dotsPerMillimeter = (double)resolution.DotsPerMillimeter;
            _factor = 1 / _dotsPerMillimeter;
        }

        public IGraphicsRect MeasureString(
            XGraphics graphics,
            XBrush brush,
            ITextPart textPart,
            IFontStyle fontStyle,
            bool optimize,
            bool forceTypographic)
        {
            // Font size in millimetres times dots per millimetre gives the size in dots, the unit
            // the rest of the measurement uses.
            var fontSizeInPoints = fontStyle.FontSizeInMm * _dotsPerMillimeter;
            // Padding of one sixth of the font size: 3 mm at 10 dots per mm gives a size of 30 and
            // a padding of 5, so MeasureString adds 10 to the width and DrawString shifts text
            // right by 5.
            var charactersSpace = fontSizeInPoints / 6;

            var font = new Font(
                DetermineFontFamily(textPart.Type, fontStyle),
                (float) fontSizeInPoints);

            var properties = new TextOptions(font)
            {
                TextAlignment = TextAlignment.Center,    // Sets text alignment
                HintingMode = HintingMode.Standard,      // Sets text hinting
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };

            // Width comes from the ink bounds plus the padding on both sides, while height comes
            // from the advance rather than the ink.
            var measurement = TextMeasurer.MeasureBounds(textPart.Text, properties);
            var advance = TextMeasurer.MeasureAdvance(textPart.Text, properties);
            var size = TextMeasurer.MeasureSize(textPart.Text, properties);

            double width = measurement.Width + (2 * charactersSpace);
            float height = advance.Height;

            return new GraphicsRect(0, 0, width, height);
        }

        /// <summary>
        /// Returns the ink bounds with their own offset instead of a box at the origin, measured
        /// with default text options and no side padding.
        /// </summary>
        public IGraphicsRect MeasureStringBoundingBox(
            XGraphics graphics,
            XBrush brush,
            ITextPart textPart,
            IFontStyle fontStyle,
            bool optimize,
            bool forceTypographic)
        {
            var fontSizeInPoints = fontStyle.FontSizeInMm * _dotsPerMillimeter;

            var font = new Font(
                DetermineFontFamily(textPart.Type, fontStyle),
                (float) fontSizeInPoints);

            var measurement = TextMeasurer.MeasureBounds(textPart.Text, new TextOptions(font));
            var advance = TextMeasurer.MeasureAdvance(textPart.Text, new TextOptions(font));
            var size = TextMeasurer.MeasureSize(textPart.Text, new TextOptions(font));             

            return new GraphicsRect(measurement.X, measurement.Y, measurement.Width, measurement.Height);
        }

        public void DrawString(
            XGraphics graphics,
            XBrush brush,
            ITextInformation textInformation,
            IGraphicsRect position,
            bool optimize,
            bool forceTypographic)
        {
            var underline = textInformation.Type.HasFlag(TextTypes.Underline);

            var fontFamily = DetermineFontFamily(
                textInformation.Type,
                textInformation.FontStyle);

            var fontSizeInPoints = textInformation.FontStyle.FontSizeInMm * _dotsPerMillimeter;

            var font = new Font(fontFamily, (float)fontSizeInPoints);
            
            // The factory is asked for the non-underline glyph collection here; underline text
            // differs only in font family and in the per-path offset below.
            var textLine =  _textLineFactory.Create(font, textInformation.Text, false);
            
            var paths = _pathFactory
                .Create(textLine.PathCollection)
                .ToList();

            var charactersSpace = fontSizeInPoints / 6;

            // Every transform below is undone when this block ends, so the caller's graphics state
            // is left as it was.
            using (new XGraphicsStateSelfRestoreWrapper(graphics))
            {
                graphics.ScaleTransform(_factor, _factor);

                var graphicPaths = paths.OfType<IGraphicsPathWrapper<XGraphicsPath>>();
                
                // The translation comes after the scale, so position and padding are in dots like
                // the glyph paths and are scaled with them.
                graphics.TranslateTransform(
                    position.X + charactersSpace,
                    position.Y);

                foreach (var path in graphicPaths)
                {
                    // Underline text moves each path by its own X and up by its Y, cancelling the
                    // padding, so the net offset is position.X + path.X and position.Y - path.Y.
                    // The inner save keeps one path's shift from reaching the next.
                    if (underline)
                    {
                        using (new XGraphicsStateSelfRestoreWrapper(graphics))
                        {
                            graphics.TranslateTransform(-charactersSpace+path.X, -path.Y);

                            graphics.DrawPath(
                                brush,
                                path.Build());
                        }
                        continue;
                    }

                    // Other paths are drawn at their own glyph coordinates, offset only by
                    // position and the padding.
                    using (new XGraphicsStateSelfRestoreWrapper(graphics))
                    { 
                        graphics.DrawPath(
                                    brush,
                                    path.Build());
                    }
                }
            }
        }

        /// <summary>
        /// Draws the same glyph paths as DrawString but without the padding, and outlines the text
        /// information's box in lime green and each path's box in red.
        /// </summary>
        public void DrawStringPath(
            XGraphics graphics,
            XBrush brush,
            ITextInformation textInformation,
            IGraphicsRect position,
            bool optimize,
            bool forceTypographic)
        {
            var fontFamily = DetermineFontFamily(
                textInformation.Type,
                textInformation.FontStyle);

            var fontSizeInPoints = textInformation.FontStyle.FontSizeInMm * _dotsPerMillimeter;

            var measure = new Font(fontFamily, (float) fontSizeInPoints);

            var textLine = _textLineFactory.Create(measure, textInformation.Text, false);

            var paths = _pathFactory
                .Create(textLine.PathCollection)
                .ToList();

            using (new XGraphicsStateSelfRestoreWrapper(graphics))
            {
                graphics.ScaleTransform(_factor, _factor);
                graphics.TranslateTransform(position.X, position.Y);
                graphics.DrawRectangle(XPens.LimeGreen, new XRect(textInformation.X, textInformation.Y, textInformation.Width, textInformation.Height));
                var graphicPaths = paths.OfType<IGraphicsPathWrapper<XGraphicsPath>>();

                foreach (var path in graphicPaths)
                {
                    if (textInformation.Type.HasFlag(TextTypes.Underline))
                    {
                        graphics.TranslateTransform(path.X, -path.Y);

                        graphics.DrawPath(
                            brush,
                            path.Build());

                        // The red box is drawn at the origin of the shifted space, so it sits
                        // where the path was moved to.
                        graphics.DrawRectangle(
                            XPens.Red,
                            new XRect(0, 0, path.Width, path.Height));

                        continue;
                    }

                    graphics.DrawPath(
                        brush,
                        path.Build());

                    // Non-underline paths get their red box at the path's own recorded position
                    // and size.
                    graphics.DrawRectangle(
                        XPens.Red,
                        new XRect(path.X, path.Y, path.Width, path.Height));
                }
            }
        }

        /// <summary>
        /// Picks the symbol font from the font family provider whenever the Underline flag is set;
        /// otherwise it looks up the style's family name among system fonts.
        /// </summary>
        private FontFamily DetermineFontFamily(TextTypes textType, IFontStyle fontStyle)
        {
            if (!textType.HasFlag(TextTypes.Underline))
            {
                    return SystemFonts.Get(fontStyle.FamilyName);
            }

            return _ralsalorFontFamilyProvider.RalsalorSymbolFont<FontFamily>();
        }
    }
}
