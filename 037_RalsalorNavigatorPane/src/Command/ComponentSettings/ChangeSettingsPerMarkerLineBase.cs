using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Change of a setting line by line. While a grid component (a line or cell) of a selected
    /// marker has focus, only that component changes, together with the settings that
    /// GetSettingsForModificationOfFocused adds for it; other markers stay as they are. Without
    /// focus every TComponentSettings of the selected markers changes. Each changed setting may
    /// have a related neighbour (GetRelatedTextBoxSettings), which gets the value through
    /// UpdateRelatedSettings; on Undo the neighbour gets back the value its partner had.
    /// </summary>
    public abstract class ChangeSettingsPerMarkerLineBase<TSettings, TComponentSettings> : ChangeSettingsBase<TSettings>
        where TComponentSettings : class, IComponentSettings
    {
        private bool _focusRead;
        private IGridComponentViewModel _cellComponentViewModel;

        protected ChangeSettingsPerMarkerLineBase(INavigatorViewModelCore navigatorViewModel, TSettings targetSetting,
            IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// False for the commands that change whole markers whichever line has focus.
        /// </summary>
        protected virtual bool FollowFocus => true;

        /// <summary>
        /// The focused grid component of the selected markers when the command first ran, or null.
        /// </summary>
        protected IGridComponentViewModel CellComponentViewModel
        {
            get
            {
                if (!_focusRead && FollowFocus)
                {
                    _cellComponentViewModel = NavigatorViewModel.SelectedMarkerControllers
                        .Where(e => e.ViewModel != null)
                        .SelectMany(e => e.ViewModel.ComponentsViewModel)
                        .OfType<IGridComponentViewModel>()
                        .FirstOrDefault(e => e.IsFocused);
                    _focusRead = true;
                }

                return _cellComponentViewModel;
            }
        }

        protected abstract TSettings CreateSourceSettings(TComponentSettings componentSettings);

        protected abstract void UpdateSettings(TComponentSettings componentSettings, TSettings targetSetting);

        protected virtual TComponentSettings GetRelatedTextBoxSettings(TComponentSettings textBoxSettings,
            IExtendedComponentSettingsList<TComponentSettings, TSettings> componentSettings)
        {
            return null;
        }

        protected virtual IList<TComponentSettings> GetSettingsForModificationOfFocused(TComponentSettings textBoxSettings,
            IExtendedComponentSettingsList<TComponentSettings, TSettings> componentSettings)
        {
            return new List<TComponentSettings> { textBoxSettings };
        }

        protected virtual void UpdateRelatedSettings(TComponentSettings relatedTextBoxSettings, TSettings targetSetting)
        {
        }

        protected override ComponentSettingsList CreateComponentSettingsList(IMarkerViewModel markerViewModel)
        {
            var components = new ExtendedComponentSettingsList<TComponentSettings, TSettings>(markerViewModel);
            var focused = CellComponentViewModel;
            IEnumerable<TComponentSettings> settingsForModification;
            if (focused == null)
            {
                settingsForModification = components.OfType<TComponentSettings>().ToList();
            }
            else if (focused.MarkerViewModel == markerViewModel && focused.Settings is TComponentSettings focusedSettings)
            {
                settingsForModification = GetSettingsForModificationOfFocused(focusedSettings, components);
            }
            else
            {
                settingsForModification = Enumerable.Empty<TComponentSettings>();
            }

            foreach (var componentSettings in settingsForModification)
            {
                var sourceSetting = CreateSourceSettings(componentSettings);
                components.SettingsForModification.Add(componentSettings);
                components.SourceSettingsValueForModification.Add(sourceSetting);

                var related = GetRelatedTextBoxSettings(componentSettings, components);
                if (related != null)
                {
                    components.RelatedSettings.Add(related);
                    // A shared edge carries one value on both sides, so the neighbour is restored
                    // with the value its partner had.
                    components.RelatedSettingsValueForModification.Add(sourceSetting);
                }
            }

            return components;
        }

        /// <summary>
        /// The value of the first changed setting of the marker, or the value read from no
        /// settings when the marker has none to change.
        /// </summary>
        protected sealed override TSettings CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            var components = (ExtendedComponentSettingsList<TComponentSettings, TSettings>)componentSettingses;
            return components.SourceSettingsValueForModification.Count > 0
                ? components.SourceSettingsValueForModification[0]
                : CreateSourceSettings((TComponentSettings)null);
        }

        protected override void UpdateSettings(ComponentSettingsList components, TSettings targetSetting)
        {
            var extendedComponents = (ExtendedComponentSettingsList<TComponentSettings, TSettings>)components;
            foreach (var componentSettings in extendedComponents.SettingsForModification)
            {
                UpdateSettings(componentSettings, targetSetting);
            }

            foreach (var relatedSettings in extendedComponents.RelatedSettings)
            {
                UpdateRelatedSettings(relatedSettings, targetSetting);
            }
        }

        protected override void UndoUpdateSettingsFor(int index)
        {
            var components = (ExtendedComponentSettingsList<TComponentSettings, TSettings>)ComponentsList[index];
            for (var i = 0; i < components.SettingsForModification.Count; i++)
            {
                UpdateSettings(components.SettingsForModification[i], components.SourceSettingsValueForModification[i]);
            }

            for (var i = 0; i < components.RelatedSettings.Count; i++)
            {
                UpdateRelatedSettings(components.RelatedSettings[i], components.RelatedSettingsValueForModification[i]);
            }
        }
    }
}
