/*
 * Undoable command that turns underlining on or off by mapping Underline6And9 onto the document's
 * boolean UnderLine flag. After every apply or undo it refreshes each supplied marker view model.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.Commands
{
    public class ChangeUnderline : ChangeDocumentSettingsBase<Underline6And9?>
    {
        private readonly IEnumerable<IMarkerViewModel> _markerViewModels;

        public ChangeUnderline(IDocumentSettingsViewModel documentSettings, IEnumerable<IMarkerViewModel> markerViewModels, Underline6And9? targetSettings,
                               IMarkerSettingsService markerSettingsService)
            : base(documentSettings, targetSettings, markerSettingsService)
        {
            _markerViewModels = markerViewModels;
        }

        protected override Underline6And9? GetSettings(IDocumentSettingsViewModel documentSettings)
        {
            // Reading yields only Enabled or Disabled, so undo restores one of these.
            return documentSettings.UnderLine ? Underline6And9.Enabled : Underline6And9.Disabled;
        }

        protected override void SetSettings(IDocumentSettingsViewModel documentSettings, Underline6And9? settings)
        {
            // Null and Disabled both clear the flag.
            documentSettings.UnderLine = settings == Underline6And9.Enabled;
        }

        protected override void SettingsReady()
        {
            base.SettingsReady();
            foreach (var vm in _markerViewModels)
            {
                // The base calls this after the flag is written and before the value is published.
                vm.Refresh(false);
            }
        }
    }
}
