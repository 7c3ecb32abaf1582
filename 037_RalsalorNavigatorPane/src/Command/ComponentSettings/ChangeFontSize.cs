/*
 * Writes one font size to every text-box component of the selected markers. FollowFocus is turned
 * off, and a missing size never overwrites the size a line already has.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Font size of all text lines of the selected markers, whichever line has focus.
    /// </summary>
    public class ChangeFontSize : ChangeSettingsPerMarkerLineBase<decimal?, ITextBoxSettings>
    {
        public ChangeFontSize(INavigatorViewModelCore navigatorViewModel,
            decimal? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// False tells the base class to ignore the focused line and change all text lines.
        /// </summary>
        protected override bool FollowFocus => false;

        protected override decimal? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings?.FontSize;

        protected override void UpdateSettings(ITextBoxSettings componentSettings, decimal? targetSetting)
        {
            // A null target writes the component's own size back, so the size is unchanged. For
            // example, null on a size-12 line keeps 12.
            componentSettings.FontSize = targetSetting ?? componentSettings.FontSize;
        }
    }
}
