/*
 * Describes the font text is drawn with: family, size in millimetres, adorner flags, width and
 * resolution. Only the size can change after construction. Clone copies every value into a new
 * instance through the private constructor, so a caller can resize the copy without touching the
 * original.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Describes how text will be displayed.
    /// </summary>
    public class FontStyle : IFontStyle, ICloneable
    {
        public FontStyle(string familyName, double fontSizeInMm, FontAdorner adorner, FontWidth fontWidth, IResolution resolution)
        {
            Resolution = resolution;
            FamilyName = familyName;
            FontSizeInMm = fontSizeInMm;
            // The adorner's flags are copied rather than the adorner being kept; a null adorner
            // throws here.
            Bold = adorner.Bold;
            Italic = adorner.Italic;
            Underline = adorner.Underline;
            FontWidth = fontWidth;
        }

        private FontStyle(IFontStyle fontStyle)
        {
            Resolution = fontStyle.Resolution;
            FamilyName = fontStyle.FamilyName;
            FontSizeInMm = fontStyle.FontSizeInMm;
            Bold = fontStyle.Bold;
            Italic = fontStyle.Italic;
            Underline = fontStyle.Underline;
            FontWidth = fontStyle.FontWidth;
        }

        public IResolution Resolution { get; }
        public string FamilyName { get; }
        public double FontSizeInMm { get; set; }
        public bool Bold { get; }
        public bool Italic { get; }
        public bool Underline { get; }
        public FontWidth FontWidth { get; }

        public object Clone()
        {
            return new FontStyle(this);
        }
    }
}
