/*
 * Sets text-line spacing through the per-line base with FollowFocus off, so the focused component
 * is never read and every ITextBoxSettings of each selected marker changes. A missing value on
 * either side falls back to Spacing.Standard.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Character spacing of all text lines of the selected markers, whichever line has focus.
    /// </summary>
    public class ChangeSpacing : ChangeSettingsPerMarkerLineBase<Spacing?, ITextBoxSettings>
    {
        private const Spacing DefaultValue = Spacing.Standard;

        public ChangeSpacing(INavigatorViewModelCore navigatorViewModel,
            Spacing? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        protected override bool FollowFocus => false;

        /// <summary>
        /// The base passes null here when a marker has no text line to change, so that marker
        /// reports Standard as its old value.
        /// </summary>
        protected override Spacing? CreateSourceSettings(ITextBoxSettings componentSettings)
             => componentSettings?.Spacing ?? DefaultValue;

        protected override void UpdateSettings(ITextBoxSettings componentSettings, Spacing? targetSetting)
        {
            // A null target is written as Standard rather than left empty.
            componentSettings.Spacing = targetSetting ?? DefaultValue;
        }
    }
}
