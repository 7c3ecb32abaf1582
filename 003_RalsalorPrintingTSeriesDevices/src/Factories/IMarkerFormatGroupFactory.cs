/*
 * Declares a check for whether a printer id is supported, and builders for the font and formatting
 * ribbon groups.
 */
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.Factories
{
	public interface IMarkerFormatGroupFactory
	{
		bool IsSupported(int printerId);

		RibbonGroupViewModel CreateMarkerFontGroup();

		RibbonGroupViewModel CreateMarkerFormattingGroup();
	}
}
