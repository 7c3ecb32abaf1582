using System.Collections.Generic;
using Prism.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Change of a setting that carries further values of the marker with it (TDefault). Those
    /// values are read per marker before the first change, so Undo restores both the setting and
    /// them.
    /// </summary>
    public abstract class ChangeMultipleSettingsBase<TSettings, TDefault> : ChangeSettingsBase<TSettings>
    {
        private readonly IDictionary<ComponentSettingsList, TDefault> _defaultValues =
            new Dictionary<ComponentSettingsList, TDefault>();

        protected ChangeMultipleSettingsBase(INavigatorViewModelCore navigatorViewModel, TSettings targetSetting,
            IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        protected abstract TDefault GetDefaultValue(IMarkerViewModel markerViewModel);

        protected abstract void UpdateSettings(ComponentSettingsList components, TSettings targetSetting, TDefault defaultValue);

        protected override ComponentSettingsList CreateComponentSettingsList(IMarkerViewModel markerViewModel)
        {
            var components = base.CreateComponentSettingsList(markerViewModel);
            _defaultValues[components] = GetDefaultValue(markerViewModel);
            return components;
        }

        protected sealed override void UpdateSettings(ComponentSettingsList components, TSettings targetSetting)
        {
            UpdateSettings(components, targetSetting, _defaultValues[components]);
        }
    }
}
