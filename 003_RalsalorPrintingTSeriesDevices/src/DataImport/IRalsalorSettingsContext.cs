/*
 * Extends the base marker settings context with one SettingsContext for each imported field: three
 * rows, quantity, width, frame, orientation, alignment, font size, font width, font spacing and
 * margin. A list holds the template settings.
 */
using Ralsalor.Core.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
	public interface IRalsalorSettingsContext : IMarkerSettingsContextBase
	{
		SettingsContext Row1 { get; }

		SettingsContext Row2 { get; }

		SettingsContext Row3 { get; }

		SettingsContext Quantity { get; }

		SettingsContext Width { get; }

		SettingsContext Frame { get; }

		SettingsContext Orientation { get; }

		SettingsContext Alignment { get; }

		SettingsContext FontSize { get; }

		SettingsContext FontWidth { get; }

		SettingsContext FontSpacing { get; }

		SettingsContext Margin { get; }

		global::System.Collections.Generic.IList<SettingsContext> TemplateSettings { get; }
	}
}
