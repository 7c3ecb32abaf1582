/*
 * Reversible command that switches a document between a centred and a left centerline. It maps the
 * Centerline value onto the document view model's boolean CenterLine flag for the shared Execute
 * and Undo flow of its base class. After each apply or undo it refreshes every supplied marker
 * view model.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.Commands
{
    public class ChangeCenterline : ChangeDocumentSettingsBase<Centerline?>
    {
        /// <summary>
        /// Markers to refresh after each apply or undo; the sequence is enumerated again on every
        /// refresh.
        /// </summary>
        private readonly IEnumerable<IMarkerViewModel> _markerViewModels;

        public ChangeCenterline(IDocumentSettingsViewModel documentSettings,
                                IEnumerable<IMarkerViewModel> markerViewModels,
                                Centerline targetSettings,
                                IMarkerSettingsService markerSettingsService)
            : base(documentSettings, targetSettings, markerSettingsService)
        {
            _markerViewModels = markerViewModels;
        }

		protected override Centerline? GetSettings(IDocumentSettingsViewModel documentSettings)
        {
            // Reading only ever yields Center or Left, so the value saved for undo is one of these
            // two.
            return documentSettings.CenterLine ? Centerline.Center : Centerline.Left;
        }

        protected override void SetSettings(IDocumentSettingsViewModel documentSettings, Centerline? settings)
        {
            // Any value other than Center, including null, clears the flag.
            documentSettings.CenterLine = settings == Centerline.Center;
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
