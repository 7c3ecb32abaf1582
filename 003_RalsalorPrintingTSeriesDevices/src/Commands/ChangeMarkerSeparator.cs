/*
 * Undoable command that sets the marker separator, which is stored in the document's
 * HalfCutSettings property, through the shared base flow.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.Commands
{
	public class ChangeMarkerSeparator : ChangeDocumentSettingsBase<MarkerSeparator?>
	{
		public ChangeMarkerSeparator(IDocumentSettingsViewModel documentSettings, MarkerSeparator targetSettings, IMarkerSettingsService markerSettingsService)
			: base(documentSettings, targetSettings, markerSettingsService)
		{
		}

		protected override MarkerSeparator? GetSettings(IDocumentSettingsViewModel documentSettings)
		{
			return documentSettings.HalfCutSettings;
		}

		protected override void SetSettings(IDocumentSettingsViewModel documentSettings, MarkerSeparator? settings)
		{
			// A null target becomes MarkerSeparator.Enabled.
			documentSettings.HalfCutSettings = settings.GetValueOrDefault(MarkerSeparator.Enabled);
		}
	}
}
