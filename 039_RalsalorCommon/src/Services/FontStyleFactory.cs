/*
 * Builds font styles for text boxes from the font names the font service reports. It falls back to
 * Arial when the requested family is not in that list.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class FontStyleFactory : IFontStyleFactory
    {
        private const string FontFamily = "Arial";
        /// <summary>
        /// Filled once in the constructor, so fonts that the service reports later are not seen.
        /// </summary>
        private readonly IList<string> _fontNames;

        public FontStyleFactory(IFontService fontService)
        {
            _fontNames = fontService.GetFontNames();
        }

        public IFontStyle CreateFor(ITextBoxSettings settings,  IResolution resolution)
        {
            var fontFamily = settings.FontFamily;
            if (!_fontNames.Contains(fontFamily))
            {
                fontFamily = FontFamily;
            }

            var fontAdorner = new FontAdorner(settings.Bold, settings.Italic, settings.Underline);
            return new FontStyle(fontFamily, (double)settings.FontSize, fontAdorner, settings.FontWidth, resolution);
        }

        /// <summary>
        /// Copies every property of the given style but halves its size, so a 4 mm font gives 2 mm.
        /// </summary>
        public IFontStyle CreateForIndexedText(IFontStyle fontStyle)
        {
            var fontAdorner = new FontAdorner(fontStyle.Bold, fontStyle.Italic, fontStyle.Underline);
            return new FontStyle(fontStyle.FamilyName, fontStyle.FontSizeInMm / 2, fontAdorner, fontStyle.FontWidth, fontStyle.Resolution);
        }
    }
}
