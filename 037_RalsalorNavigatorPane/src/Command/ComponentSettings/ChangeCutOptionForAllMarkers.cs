/*
 * Changes the cut option of a marker component like the base ChangeCutOption command, but with
 * UseSelectedMarkers reporting false. Before the base replacement runs, it takes focus away from
 * every editable grid component of the selected markers.
 */
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.CommandParameters;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeCutOptionForAllMarkers : ChangeCutOption
    {
        public ChangeCutOptionForAllMarkers(INavigatorViewModelCore navigatorViewModel, CutOption? targetFrameType, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator) : base(navigatorViewModel, targetFrameType, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// Returning false is what the base class reads from this command, in place of whatever its
        /// own UseSelectedMarkers gives.
        /// </summary>
        protected override bool UseSelectedMarkers()
        {
            return false;
        }

        protected override void ReplaceSelected()
        {
            // ToList snapshots the focused components before any IsFocused is cleared, and it
            // supplies List.ForEach.
            NavigatorViewModel.SelectedMarkerControllers
                .SelectMany(e => e.ViewModel.ComponentsViewModel)
                .OfType<Ralsalor.Core.ViewModels.MarkerComponents.IEditableGridComponentViewModel>()
                .Where(e => e.IsFocused)
                .ToList()
                .ForEach(e => e.IsFocused = false);
            base.ReplaceSelected();
        }

    }
}
