using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Cut option between the selected markers. The value is kept by the marker frame.
    /// </summary>
    public class ChangeCutOption : ChangeSettingsBase<CutOption?>
    {
        private const CutOption DefaultValue = CutOption.None;

        public ChangeCutOption(INavigatorViewModelCore navigatorViewModel, CutOption? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// A marker without a frame reports no value.
        /// </summary>
        protected override CutOption? CreateSourceSettings(ComponentSettingsList componentSettingses)
        {
            return componentSettingses.OfType<IFrameSettings>().FirstOrDefault()?.CutOption;
        }

        protected override void UpdateSettings(ComponentSettingsList components, CutOption? targetSetting)
        {
            foreach (var frameSettings in components.OfType<IFrameSettings>())
            {
                frameSettings.CutOption = targetSetting ?? DefaultValue;
            }
        }
    }
}
