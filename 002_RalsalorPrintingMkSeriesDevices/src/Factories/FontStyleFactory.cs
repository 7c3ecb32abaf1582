/*
 * Builds FontStyle values from text box or variable sequence settings, replacing any font family
 * not in the FontSettings name list with a fixed fallback family. Each tri-state style enum
 * becomes a bool by comparison with its True member. Both overloads attach the symbol font taken
 * from the injected provider.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.DataImport;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
	public class FontStyleFactory : IFontStyleFactory
	{
		private const string FontFamily = "Arial";
		private readonly IRalsalorFontFamilyProvider _ralsalorFontFamilyProvider;
		private readonly IList<string> _fontNames;

		public FontStyleFactory(IRalsalorFontFamilyProvider ralsalorFontFamilyProvider)
		{
			_ralsalorFontFamilyProvider = ralsalorFontFamilyProvider;
			_fontNames = FontSettings.GetFontNamesList();
		}

		public FontStyle CreateFor(ITextBoxSettings settings)
		{
			var fontFamily = settings.FontFamily;
			// An unlisted family is swapped for Arial while size, width and style flags are kept,
			// so a missing font still yields a usable style.
			if (!_fontNames.Contains(fontFamily))
			{
				fontFamily = FontFamily;
			}
			// Each flag is true only for the True member, so any other value turns that style off.
			return new FontStyle(fontFamily, settings.FontSize, settings.Bold == Bold.True, settings.Italic == Italic.True, settings.Underline == Underline.True, settings.FontWidth, _ralsalorFontFamilyProvider.RalsalorSymbolFont);
		}

		public FontStyle CreateFor(IVariableSequenceSettings settings)
		{
			var fontFamily = settings.FontFamily;
			if (!FontSettings.GetFontNamesList().Contains(fontFamily))
			{
				fontFamily = FontFamily;
			}
			return new FontStyle(fontFamily, settings.FontSize, settings.Bold == Bold.True, settings.Italic == Italic.True, settings.Underline == Underline.True, settings.FontWidth, _ralsalorFontFamilyProvider.RalsalorSymbolFont);
		}
	}
}
