/*
 * Collects a text style's family, size in millimeters, adornments, width setting and resolution,
 * and builds System.Drawing fonts from them on demand. Font uses the named family and SymbolFont
 * the family passed to the constructor; both share the same millimeter-to-pixel size conversion
 * and the same style flags.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System.Drawing;
    using Core.Models;
    using Core.MarkerComponents;

    public class FontStyle
    {
        public FontStyle(string familyName, double fontSizeInMm, FontAdorner adorner,
            FontWidth fontWidth, FontFamily symbolFamily, IResolution resolution)
        {
            _symbolFamily = symbolFamily;
            Resolution = resolution;
            FamilyName = familyName;
            FontSizeInMm = fontSizeInMm;
            Bold = adorner.Bold;
            Italic = adorner.Italic;
            Underline = adorner.Underline;
            FontWidth = fontWidth;
        }

        public IResolution Resolution { get; }

        public string FamilyName { get; }

        public double FontSizeInMm { get; }

        public bool Bold { get; }

        public bool Italic { get; }

        public bool Underline { get; }

        public FontWidth FontWidth { get; }

        /// <summary>
        /// Each read creates a new FontFamily and a new Font; nothing is cached.
        /// </summary>
        public Font Font
        {
            get
            {
                var family = new FontFamily(FamilyName);
                return GetfontWithAndWidthBasedOnFamily(family);
            }
        }

        public Font SymbolFont
        {
            get { return GetfontWithAndWidthBasedOnFamily(_symbolFamily); }
        }

        private Font GetfontWithAndWidthBasedOnFamily(FontFamily family)
        {
            var fontStyle = GetFontStyle();
            // The pixel size is FontSizeInMm times the resolution's MillimetersToDpiFactor,
            // computed in decimal and then cast to float; e.g. 3 mm with a factor of 11.81 gives
            // about 35.4 pixels.
            return new Font(family, (float)((decimal)FontSizeInMm * Resolution.MillimetersToDpiFactor), fontStyle, GraphicsUnit.Pixel);
        }

        private System.Drawing.FontStyle GetFontStyle()
        {
            // Regular is the zero value, so each set flag is simply ORed in, and with no flags the
            // style stays Regular.
            var fontStyle = System.Drawing.FontStyle.Regular;
            if (Bold) fontStyle |= System.Drawing.FontStyle.Bold;
            if (Italic) fontStyle |= System.Drawing.FontStyle.Italic;
            if (Underline) fontStyle |= System.Drawing.FontStyle.Underline;
            return fontStyle;
        }

        private readonly FontFamily _symbolFamily;

    }
}
