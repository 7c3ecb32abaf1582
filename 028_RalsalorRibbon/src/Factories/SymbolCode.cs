/*
 * Holds pack URI paths to images in the Ralsalor.Resources assembly, each built at compile time by
 * joining the shared folder prefix to a file name. LanguageFormat is a string.Format pattern: the
 * code de gives /Ralsalor.Resources;component/Images/Flags/de.png.
 */
namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Images of the ribbon buttons this part builds (Ralsalor.Resources).
    /// </summary>
    internal static class SymbolCode
    {
        private const string Images = "/Ralsalor.Resources;component/Images/";

        /// <summary>
        /// The file suffix gives the pixel size: in the shown group factories, the _32 images go on
        /// large buttons and the _16 ones on medium buttons.
        /// </summary>
        public const string AddPlain = Images + "add_32.png";
        public const string Delete = Images + "delete_32.png";
        public const string Copy = Images + "copy_16.png";
        public const string Cut = Images + "cut_16.png";
        public const string Paste = Images + "paste_32.png";
        public const string Search = Images + "search_32.png";
        public const string Scale = Images + "scale_32.png";
        public const string Language = Images + "language_32.png";
        /// <summary>
        /// Flag of a language, by its two-letter code.
        /// </summary>
        public const string LanguageFormat = Images + "Flags/{0}.png";
        public const string Template = Images + "markerTemplate_32.png";
        public const string TemplateAsDefault = Images + "templateAsDefault_32.png";
        public const string TemplateFromDefault = Images + "templateFromDefault_32.png";
        public const string Symbols = Images + "symbols_32.png";
        public const string Sequence = Images + "sequence_32.png";
        public const string Inversion = Images + "inversion_32.png";
        public const string InversionSettings = Images + "inversionSettings_16.png";
    }
}
