/*
 * Carries the bold, italic and underline flags for text, built either from plain booleans or from
 * marker enum values.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using Core.MarkerComponents;

    public class FontAdorner
    {
        public FontAdorner(bool bold, bool italic, bool underline)
        {
            Bold = bold;
            Italic = italic;
            Underline = underline;
        }

        /// <summary>
        /// Each flag is true only for its one matching enum value; any other value gives false.
        /// </summary>
        public FontAdorner(Bold bold, Italic italic, Underline underline)
        {
            Bold = bold == Core.MarkerComponents.Bold.Bolded;
            Italic = italic == Core.MarkerComponents.Italic.Italicized;
            Underline = underline == Core.MarkerComponents.Underline.Underlined;
        }

        public bool Bold { get; }

        public bool Italic { get; }

        public bool Underline { get; }
    }
}
