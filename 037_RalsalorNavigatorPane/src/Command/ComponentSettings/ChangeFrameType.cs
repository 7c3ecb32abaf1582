using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Frame shape of the selected markers. The value is kept by the marker frame.
    /// </summary>
    public class ChangeFrameType : ChangeSettingsBase<FrameType?>
    {
        private const FrameType DefaultValue = FrameType.None;

        public ChangeFrameType(INavigatorViewModelCore navigatorViewModel, FrameType? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// A marker without a frame reports no value.
        /// </summary>
        protected override FrameType? CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            return componentSettingses.OfType<IFrameSettings>().FirstOrDefault()?.FrameType;
        }

        protected override void UpdateSettings(ComponentSettingsList components, FrameType? targetSetting)
        {
            foreach (var frameSettings in components.OfType<IFrameSettings>())
            {
                frameSettings.FrameType = targetSetting ?? DefaultValue;
            }
        }
    }
}
