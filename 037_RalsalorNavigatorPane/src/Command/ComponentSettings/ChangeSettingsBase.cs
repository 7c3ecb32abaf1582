using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Undoable change of one setting on the component settings of markers: the selected markers,
    /// or all markers when UseSelectedMarkers is overridden. The first Execute takes the markers
    /// and the value each had before; a redo reuses them, and Undo writes the old values back.
    /// After each change the markers are redrawn and the value is published to the editor
    /// controls.
    /// </summary>
    public abstract class ChangeSettingsBase<TSettings> : ITrackableCommand
    {
        private readonly TSettings _targetSetting;
        private readonly IMarkerSettingsService _markerSettingsService;
        private IList<ComponentSettingsList> _componentsList;
        private IList<TSettings> _sourceSettings;

        protected ChangeSettingsBase(INavigatorViewModelCore navigatorViewModel, TSettings targetSetting,
            IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
        {
            NavigatorViewModel = navigatorViewModel;
            _targetSetting = targetSetting;
            _markerSettingsService = markerSettingsService;
            EventAggregator = eventAggregator;
        }

        protected INavigatorViewModelCore NavigatorViewModel { get; }

        protected IEventAggregator EventAggregator { get; }

        protected TSettings TargetSetting => _targetSetting;

        /// <summary>
        /// One entry per changed marker, in the order of the marker list.
        /// </summary>
        protected IList<ComponentSettingsList> ComponentsList => _componentsList;

        protected virtual bool UseSelectedMarkers()
        {
            return true;
        }

        public void Execute()
        {
            if (_componentsList == null)
            {
                var controllers = UseSelectedMarkers()
                    ? NavigatorViewModel.SelectedMarkerControllers.ToList()
                    : NavigatorViewModel.MarkerControllers.ToList();
                _componentsList = controllers
                    .Where(e => e.ViewModel != null)
                    .Select(e => CreateComponentSettingsList(e.ViewModel))
                    .ToList();
                _sourceSettings = _componentsList.Select(CreateSourceSettings).ToList();
            }

            ReplaceSelected();
            _markerSettingsService.PublishNewSettingsValue(_targetSetting);
        }

        /// <summary>
        /// Writes the target value to every taken marker and redraws them.
        /// </summary>
        protected virtual void ReplaceSelected()
        {
            foreach (var components in _componentsList)
            {
                UpdateSettings(components, _targetSetting);
            }

            RefreshMarkers(_componentsList.Select(e => e.MarkerViewModel).ToList());
        }

        public void Undo()
        {
            // Markers that were never taken (Undo before Execute) have nothing to restore.
            if (_componentsList == null)
            {
                return;
            }

            for (var i = 0; i < _componentsList.Count; i++)
            {
                UndoUpdateSettingsFor(i);
            }

            RefreshMarkers(_componentsList.Select(e => e.MarkerViewModel).ToList());
            if (_sourceSettings.Count > 0)
            {
                _markerSettingsService.PublishNewSettingsValue(_sourceSettings[0]);
            }
        }

        protected virtual ComponentSettingsList CreateComponentSettingsList(IMarkerViewModel markerViewModel)
        {
            return new ComponentSettingsList(markerViewModel);
        }

        /// <summary>
        /// The value one marker has before the change; Undo writes it back.
        /// </summary>
        protected abstract TSettings CreateSourceSettings(ComponentSettingsList componentSettingses);

        protected abstract void UpdateSettings(ComponentSettingsList components, TSettings targetSetting);

        protected virtual void UndoUpdateSettingsFor(int index)
        {
            UpdateSettings(_componentsList[index], _sourceSettings[index]);
        }

        protected virtual void RefreshMarkers(IList<IMarkerViewModel> markerViewModels)
        {
            foreach (var markerViewModel in markerViewModels)
            {
                markerViewModel.Refresh(false);
            }
        }
    }
}
