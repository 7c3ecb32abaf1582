/*
 * Undoable command that sets the document's full-cut setting, reading and writing FullCutSettings
 * directly through the shared base flow.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.Commands
{
    public class ChangeFullCut : ChangeDocumentSettingsBase<FullCut?>
    {
        public ChangeFullCut(IDocumentSettingsViewModel documentSettings, FullCut targetSettings, IMarkerSettingsService markerSettingsService)
            : base(documentSettings, targetSettings, markerSettingsService)
        {
        }

        protected override FullCut? GetSettings(IDocumentSettingsViewModel documentSettings)
        {
            return documentSettings.FullCutSettings;
        }

        protected override void SetSettings(IDocumentSettingsViewModel documentSettings, FullCut? settings)
        {
            // A null target falls back to the enum's default value rather than leaving the setting
            // unchanged.
            documentSettings.FullCutSettings = settings.GetValueOrDefault();
        }
    }
}
