using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Left position of the content in the frames of the selected markers.
    /// </summary>
    public class ChangeLeftMargin : ChangeSettingsBase<int?>
    {
        public ChangeLeftMargin(INavigatorViewModelCore navigatorViewModel, int? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        protected override int? CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            return componentSettingses.OfType<IFrameSettings>().FirstOrDefault()?.Left;
        }

        /// <summary>
        /// A missing value leaves the frames as they are.
        /// </summary>
        protected override void UpdateSettings(ComponentSettingsList components, int? targetSetting)
        {
            if (targetSetting == null)
            {
                return;
            }

            foreach (var frameSettings in components.OfType<IFrameSettings>())
            {
                frameSettings.Left = targetSetting.Value;
            }
        }
    }
}
