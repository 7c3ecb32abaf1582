/*
 * Supplies font metrics for a family name and a bold/italic style. GDI+ design-unit values are
 * read once per family and style pair and then served from the cache. GetAscent, GetDescent and
 * GetInternalLeading multiply a cached value by the font size, while GetFor returns the cached
 * metrics unscaled. Each method reaches GetFromCache only while holding the lock, so reading and
 * filling the dictionary never overlap.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using FontMetrics = Ralsalor.Common.Models.FontMetrics;
using FontStyle = System.Drawing.FontStyle;

namespace Ralsalor.Rendering.Drawing
{
    /// <summary>
    /// Caches per-family, per-style GDI+ font metrics and scales them by font size on request;
    /// every public method takes the same lock because the cache is a plain Dictionary.
    /// </summary>
    public class FontMetricsService : IFontMetricsService
    {
        /// <summary>
        /// Only this exact name, compared case-sensitively, gets the provider's family instead of
        /// an installed font.
        /// </summary>
        private const string RalsalorSymbolFontFamilyName = "RalsalorSymbol";
        private readonly IRalsalorFontFamilyProvider _ralsalorFontFamilyProvider;
        private readonly IDictionary<(string FontName, FontStyle FontStyle), FontMetrics> _metricsCache;

        private readonly object _locker = new object();

        public FontMetricsService(IRalsalorFontFamilyProvider ralsalorFontFamilyProvider)
        {
            _ralsalorFontFamilyProvider = ralsalorFontFamilyProvider;

            _metricsCache = new Dictionary<(string FontName, FontStyle FontStyle), FontMetrics>();
        }

        public double GetAscent(string fontFamily, double fontSize, IFontStyle fontStyle)
        {
            lock (_locker)
            {
                return GetFromCache(fontFamily, fontStyle).AscentPixels * fontSize;
            }
        }

        public double GetDescent(string fontFamily, double fontSize, IFontStyle fontStyle)
        {
            lock (_locker)
            {
                return GetFromCache(fontFamily, fontStyle).DescentPixels * fontSize;
            }
        }

        public double GetInternalLeading(string fontFamily, double fontSize, IFontStyle fontStyle)
        {
            lock (_locker)
            {
                return GetFromCache(fontFamily, fontStyle).InternalLeadingPixels * fontSize;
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
        /// Must be called under _locker.
        /// </summary>
        private FontMetrics GetFromCache(string fontFamilyName, IFontStyle fontStyle)
        {
            var style = DetermineFontStyle(fontStyle);
            // The key holds the requested style, so a Bold request on a family without a bold face
            // caches Regular metrics under the Bold key, and later calls skip the availability
            // check.
            var key = (fontFamilyName, style);
            if (_metricsCache.TryGetValue(key, out var value))
                return value;

            // If the name is not an installed family, the GDI+ FontFamily constructor throws;
            // nothing is cached, so the next call tries again.
            var fontFamily = GetFontFamily(fontFamilyName);
            // Falls back to Regular metrics when the family has no face for the requested style.
            var metricsStyle = fontFamily.IsStyleAvailable(style) ? style : FontStyle.Regular;

            // GDI+ returns these four values in the family's design units, not pixels.
            var newFontMetrics = new FontMetrics(
                fontFamily.GetEmHeight(metricsStyle),
                fontFamily.GetCellAscent(metricsStyle),
                fontFamily.GetCellDescent(metricsStyle),
                fontFamily.GetLineSpacing(metricsStyle));

            // The TryGetValue miss and this Add run under one lock, so no other thread can insert
            // the same key between them and make Add throw on a duplicate.
            _metricsCache.Add(key, newFontMetrics);

            return newFontMetrics;
        }

        private FontFamily GetFontFamily(string fontFamilyName)
        {
            if (fontFamilyName == RalsalorSymbolFontFamilyName)
                return _ralsalorFontFamilyProvider.RalsalorSymbolFont;
            return new FontFamily(fontFamilyName);
        }

        private static FontStyle DetermineFontStyle(IFontStyle fontStyle)
        {
            // Starts from Regular, which has no flags set, and ORs each flag in; Bold and Italic
            // together give Bold | Italic.
            var style = FontStyle.Regular;
            if (fontStyle.Bold) style |= FontStyle.Bold;
            if (fontStyle.Italic) style |= FontStyle.Italic;
            return style;
        }
    }
}
