using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Margin mode of the frames of the selected markers. The value is kept by the marker frame.
    /// </summary>
    public class ChangeMarginMode : ChangeSettingsBase<MarginMode?>
    {
        private const MarginMode DefaultValue = MarginMode.Normal;

        public ChangeMarginMode(INavigatorViewModelCore navigatorViewModel, MarginMode? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// A marker without a frame reports no value.
        /// </summary>
        protected override MarginMode? CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            return componentSettingses.OfType<IFrameSettings>().FirstOrDefault()?.MarginMode;
        }

        protected override void UpdateSettings(ComponentSettingsList components, MarginMode? targetSetting)
        {
            foreach (var frameSettings in components.OfType<IFrameSettings>())
            {
                frameSettings.MarginMode = targetSetting ?? DefaultValue;
            }
        }
    }
}
