using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Horizontal alignment of the marker content in its frame. The value is kept by the marker frame.
    /// </summary>
    public class ChangeAlignment : ChangeSettingsBase<Alignment?>
    {
        private const Alignment DefaultValue = Alignment.Left;

        public ChangeAlignment(INavigatorViewModelCore navigatorViewModel, Alignment? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// A marker without a frame reports no value.
        /// </summary>
        protected override Alignment? CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            return componentSettingses.OfType<IFrameSettings>().FirstOrDefault()?.Alignment;
        }

        protected override void UpdateSettings(ComponentSettingsList components, Alignment? targetSetting)
        {
            foreach (var frameSettings in components.OfType<IFrameSettings>())
            {
                frameSettings.Alignment = targetSetting ?? DefaultValue;
            }
        }
    }
}
