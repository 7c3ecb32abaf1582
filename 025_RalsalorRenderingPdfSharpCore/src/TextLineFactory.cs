/*
 * Builds a TextLine for a font and string by picking the one registered glyph collection factory
 * that accepts the underline flag and wrapping its result. The base class fixes the text options
 * used for every factory call: a measurement resolution of 300 dpi and a fixed list of three
 * fallback families, looked up once at construction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.Fonts;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    /// <summary>
    /// Height reads through to Collection, so Collection must be set before Height is read.
    /// </summary>
    public class TextLine
    {
        public double Height => Collection.Height;

        public double Width { get; set; }

        public string Text { get; set; } = string.Empty;

        public double Interline { get; set; }

        public Container GlyphsContainer { get; set; }

        public IPathCollection PathCollection { get; set; }
        
        public ITextGlyphCollection Collection { get; set; }

        /// <summary>
        /// Whitespace-only text counts as empty, as do null and empty text.
        /// </summary>
        public bool IsEmpty => string.IsNullOrWhiteSpace(Text);
    }

    public class TextLineFactory: TextLineFactoryBase, ITextLineFactory
    {
        private readonly IEnumerable<ITextGlyphCollectionFactory> _textGlyphCollectionFactories;

        public TextLineFactory(
            IEnumerable<ITextGlyphCollectionFactory> textGlyphCollectionFactories,
            IFontCollectionService fontCollectionService
            ): base(fontCollectionService)
        {
            _textGlyphCollectionFactories = textGlyphCollectionFactories;
        }

        public bool IsSupported(string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }

        public TextLine Create(Font font, string text, bool underline)
        {
            var option = CreateTextOptionsFor(font);

            // Single throws when no factory or more than one factory reports support for the flag,
            // so exactly one must match each value passed.
            var collection = _textGlyphCollectionFactories
                .Single(factory => factory.IsSupported(underline))
                .CreateFor(text, 0, 0, option);

            return new TextLine
            {
                Text = text,
                Collection = collection,
                PathCollection = collection.Glyphs,
                GlyphsContainer = collection.Bounds,
                Width = collection.Width,
            };
        }
    }

    public abstract class TextLineFactoryBase
    {
        protected const string RalsalorSymbolFontFamilyName = "RalsalorSymbol";
        protected const string TimesNewRomanFontFamilyName = "Times New Roman";
        protected const string ChineseCharactersFontFamilyName = "Microsoft YaHei";
        /// <summary>
        /// Dots per inch passed to every TextOptions that CreateTextOptionsFor builds.
        /// </summary>
        protected const float TextMeasurementResolution = 300f;

        protected TextLineFactoryBase(IFontCollectionService fontCollectionService)
        {
            // Fallbacks are tried in list order: the symbol family first, then the two named text
            // families.
            FallbackFontFamilies = new ReadOnlyCollection<FontFamily>(new List<FontFamily>()
            {
                fontCollectionService.Find(RalsalorSymbolFontFamilyName),
                fontCollectionService.Find(TimesNewRomanFontFamilyName),
                fontCollectionService.Find(ChineseCharactersFontFamilyName),
            });
        }

        protected IReadOnlyList<FontFamily> FallbackFontFamilies { get; }

        protected TextOptions CreateTextOptionsFor(Font font)
        {
            return new TextOptions(font)
            {
                Dpi = TextMeasurementResolution,
                FallbackFontFamilies = FallbackFontFamilies,
            };
        }
    }
}
