/*
 * Writes one font width to every text-box component of the selected markers, whichever line has
 * focus. Standard replaces any missing value, both when reading and when writing.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Font width of all text lines of the selected markers, whichever line has focus.
    /// </summary>
    public class ChangeFontWidth : ChangeSettingsPerMarkerLineBase<FontWidth?, ITextBoxSettings>
    {
        /// <summary>
        /// Standard is the fallback for a null component when reading and for a null target when
        /// writing.
        /// </summary>
        private const FontWidth DefaultValue = FontWidth.Standard;

        public ChangeFontWidth(INavigatorViewModelCore navigatorViewModel,
            FontWidth? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// False makes the change reach all text lines instead of only the focused one.
        /// </summary>
        protected override bool FollowFocus => false;

        /// <summary>
        /// A null component reads as Standard, so the result is never null.
        /// </summary>
        protected override FontWidth? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings?.FontWidth ?? DefaultValue;

        protected override void UpdateSettings(ITextBoxSettings componentSettings, FontWidth? targetSetting)
        {
            // A null target resets the width to Standard instead of keeping the old width.
            componentSettings.FontWidth = targetSetting ?? DefaultValue;
        }
    }
}
