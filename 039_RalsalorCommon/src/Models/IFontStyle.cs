using Norbeza.Core.Components.Enums;
using System;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Contains properties of text.
    /// </summary>
    public interface IFontStyle : ICloneable
    {
        /// <summary>
        /// Model of text resolution
        /// </summary>
        IResolution Resolution {get; }

        /// <summary>
        /// family name of font
        /// </summary>
        string FamilyName { get; }

        /// <summary>
        /// Size of font.
        /// </summary>
        double FontSizeInMm { get; set; }

        /// <summary>
        /// Bold text. If 'true' text is bold.
        /// </summary>
        bool Bold { get; }

        /// <summary>
        /// Italic text. If 'true' text is italic.
        /// </summary>
        bool Italic { get; }

        /// <summary>
        /// Underline text. If 'true' text is underlined.
        /// </summary>
        bool Underline { get; }

        /// <summary>
        /// Specified width of font
        /// </summary>
        FontWidth FontWidth { get; }
    }
}
