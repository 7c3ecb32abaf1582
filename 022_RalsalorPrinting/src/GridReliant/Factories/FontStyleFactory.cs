/*
 * Builds a FontStyle from text box settings and a resolution. A font family is used only if it
 * appears in the name list loaded from FontSettings at construction; any other family is replaced
 * by a default. The symbol font from the injected provider is attached to each result.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Printing.GridReliant.DataImport;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class FontStyleFactory : IFontStyleFactory
    {
        private const string DefaultFontFamily = "Arial";
        private readonly IRalsalorFontFamilyProvider _ralsalorFontFamilyProvider;
        private readonly IList<string> _fontNames;

        public FontStyleFactory(IRalsalorFontFamilyProvider ralsalorFontFamilyProvider)
        {
            _ralsalorFontFamilyProvider = ralsalorFontFamilyProvider;
            _fontNames = FontSettings.GetFontNamesList();
        }

        public FontStyle CreateFor(ITextBoxSettings settings, IResolution resolution)
        {
            string fontFamilyValue = settings.FontFamily;
            // A family not found in the loaded list is replaced by Arial, so FontStyle never
            // receives an unlisted name.
            if (!_fontNames.Contains(fontFamilyValue))
            {
                fontFamilyValue = DefaultFontFamily;
            }

            return new FontStyle(fontFamilyValue, settings.FontSize, new FontAdorner(settings.Bold, settings.Italic, settings.Underline), settings.FontWidth, _ralsalorFontFamilyProvider.RalsalorSymbolFont, resolution);
        }
    }
}
