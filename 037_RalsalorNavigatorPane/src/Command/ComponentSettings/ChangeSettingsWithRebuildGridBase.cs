using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Change of a frame setting that moves the marker grid (margins, length): after the change
    /// the printer connector lays the marker out again before it is redrawn, and the navigator
    /// updates its longest marker. A missing target value is replaced by DefaultValue.
    /// </summary>
    public abstract class ChangeSettingsWithRebuildGridBase<TSettings> : ChangeSettingsBase<TSettings>
    {
        private readonly INavigatorManagementService _navigatorManagementService;

        protected ChangeSettingsWithRebuildGridBase(INavigatorViewModelCore navigatorViewModel, TSettings targetSetting,
            IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator,
            INavigatorManagementService navigatorManagementService)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
            _navigatorManagementService = navigatorManagementService;
        }

        protected abstract TSettings DefaultValue();

        protected override void ReplaceSelected()
        {
            var targetSetting = TargetSetting == null ? DefaultValue() : TargetSetting;
            foreach (var components in ComponentsList)
            {
                UpdateSettings(components, targetSetting);
            }

            RefreshMarkers(ComponentsList.Select(e => e.MarkerViewModel).ToList());
        }

        protected override void RefreshMarkers(IList<IMarkerViewModel> markerViewModels)
        {
            foreach (var markerViewModel in markerViewModels)
            {
                _navigatorManagementService.UpdateMarkerViewModelForMedia(markerViewModel.PrinterId, markerViewModel);
                markerViewModel.Refresh(false);
            }

            NavigatorViewModel.MarkerLengthChanged();
        }
    }
}
