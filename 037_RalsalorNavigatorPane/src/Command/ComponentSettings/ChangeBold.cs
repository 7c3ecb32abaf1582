/*
 * Switches the bold flag of text-box components through the per-line base class. That class calls
 * the read and write methods below, and Off fills in for any missing value.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Turns bold on or off for the focused text line, or for all text lines of the selected markers.
    /// </summary>
    public class ChangeBold : ChangeSettingsPerMarkerLineBase<Bold?, ITextBoxSettings>
    {
        private const Bold DefaultValue = Bold.Off;

        public ChangeBold(INavigatorViewModelCore navigatorViewModel,
            Bold? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// A null component reads as Off, so callers never get null from here.
        /// </summary>
        protected override Bold? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings?.Bold ?? DefaultValue;

        protected override void UpdateSettings(ITextBoxSettings componentSettings, Bold? targetSetting)
        {
            // A null target turns bold off. The component is dereferenced, so it must be non-null.
            componentSettings.Bold = targetSetting ?? DefaultValue;
        }
    }
}
