/*
 * Provides ascent, descent and internal leading for a font family and style, scaled to a given
 * font size. Each family and style pair reads its metrics once from the font, through the symbol
 * font provider or the system fonts, and stores them in a dictionary. Every public method locks
 * before reading or filling that dictionary.
 */
using System.Collections.Generic;
using System.IO;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.Fonts;
using FontMetrics = Ralsalor.Common.Models.FontMetrics;
using FontStyle = SixLabors.Fonts.FontStyle;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class FontMetricsService : IFontMetricsService
    {
        private const string RalsalorSymbolFontFamilyName = "RalsalorSymbol";
        private readonly IRalsalorFontFamilyProvider _ralsalorFontFamilyProvider;
        /// <summary>
        /// Keyed by family name and resolved style only, so one entry serves every font size.
        /// </summary>
        private readonly IDictionary<FontKey, FontMetrics> _metricsCache;

        /// <summary>
        /// The dictionary is not thread-safe, so each public method holds this lock across both the
        /// lookup and the add in GetFromCache.
        /// </summary>
        private readonly object _locker = new object();

        public FontMetricsService(IRalsalorFontFamilyProvider ralsalorFontFamilyProvider)
        {
            _ralsalorFontFamilyProvider = ralsalorFontFamilyProvider;

            _metricsCache = new Dictionary<FontKey, FontMetrics>();
        }

        public double GetAscent(string fontFamily, double fontSize, IFontStyle fontStyle)
        {
            lock (_locker)
            {
                var metrics = GetFromCache(fontFamily, fontStyle);
                // Cached metrics are size-independent, so the result scales linearly with size:
                // doubling fontSize doubles the ascent.
                return metrics.AscentPixels * fontSize;
            }
        }

        public double GetDescent(string fontFamily, double fontSize, IFontStyle fontStyle)
        {
            lock (_locker)
            {
                var metrics = GetFromCache(fontFamily, fontStyle);
                return metrics.DescentPixels * fontSize;
            }
        }

        public double GetInternalLeading(string fontFamily, double fontSize, IFontStyle fontStyle)
        {
            lock (_locker)
            {
                var metrics = GetFromCache(fontFamily, fontStyle);
                return metrics.InternalLeadingPixels * fontSize;
            }
        }

        public FontMetrics GetFor(string fontFamily, double fontSize, IFontStyle fontStyle)
        {
            lock (_locker)
            {
                return GetFromCache(fontFamily, fontStyle);
            }
        }

        /// <summary>
        /// Returns cached metrics for the pair, or reads them from the font family, caches them and
        /// returns them.
        /// </summary>
        private FontMetrics GetFromCache(string fontFamilyName, IFontStyle fontStyle)
        {
            var style = DetermineFontStyle(fontStyle);
            var key = new FontKey(fontFamilyName, style);
            if (_metricsCache.TryGetValue(key, out var value))
                return value;

            var fontFamily = GetFontFamily(fontFamilyName);
            // If the requested style has no metrics, Regular is tried instead. Those Regular
            // metrics are then cached under the requested style's key. If neither style has
            // metrics, it throws.
            var hasMetrics = fontFamily.TryGetMetrics(style, out var metrics) ||
                             fontFamily.TryGetMetrics(FontStyle.Regular, out metrics);
            if (!hasMetrics)
                throw new FileNotFoundException($"Metrics are not available for {style} style of font {fontFamily.Name}");

            var unitsPerEm = metrics.UnitsPerEm;
            var ascender = metrics.VerticalMetrics.Ascender;
            // The font reports a descender below the baseline as a negative number, so it is
            // negated to give a positive distance.
            var descender = metrics.VerticalMetrics.Descender * -1;
            var lineHeight = metrics.VerticalMetrics.LineHeight;

            var newFontMetrics = new FontMetrics(unitsPerEm, ascender, descender, lineHeight);

            _metricsCache.Add(key, newFontMetrics);

            return newFontMetrics;
        }

        private FontFamily GetFontFamily(string fontFamilyName)
        {
            // The symbol family name is matched exactly and comes from the provider; every other
            // name goes to the system fonts.
            if (fontFamilyName == RalsalorSymbolFontFamilyName)
                return _ralsalorFontFamilyProvider.RalsalorSymbolFont<FontFamily>();
            return SystemFonts.Get(fontFamilyName);
        }

        /// <summary>
        /// Bold and Italic are combined into one flags value, so a style that is both gives
        /// BoldItalic.
        /// </summary>
        private static FontStyle DetermineFontStyle(IFontStyle fontStyle)
        {
            var style = FontStyle.Regular;
            if (fontStyle.Bold) style |= FontStyle.Bold;
            if (fontStyle.Italic) style |= FontStyle.Italic;
            return style;
        }

        /// <summary>
        /// Default struct equality compares both properties, so two keys with the same name and
        /// style find the same dictionary entry.
        /// </summary>
        private readonly struct FontKey
        {
            public FontKey(string fontName, FontStyle fontStyle)
            {
                FontName = fontName;
                FontStyle = fontStyle;
            }

            public string FontName { get; }
            public FontStyle FontStyle { get; }
        }
    }
}
