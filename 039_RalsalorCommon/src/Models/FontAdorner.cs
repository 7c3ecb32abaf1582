/*
 * Holds bold, italic and underline as immutable flags, built either from plain booleans or from
 * the Norbeza on/off enums.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Describes text properties.
    /// </summary>
    public class FontAdorner
    {

        public FontAdorner(bool bold, bool italic, bool underline)
        {
            Bold = bold;
            Italic = italic;
            Underline = underline;
        }

        /// <summary>
        /// Each flag is true only when its enum equals On; any other enum value yields false.
        /// </summary>
        public FontAdorner(Bold bold, Italic italic, Underline underline)
        {
            Bold = bold == Norbeza.Core.Components.Enums.Bold.On;
            Italic = italic == Norbeza.Core.Components.Enums.Italic.On;
            Underline = underline == Norbeza.Core.Components.Enums.Underline.On;
        }

        public bool Bold { get; }
        public bool Italic { get; }
        public bool Underline { get; }

    }
}
