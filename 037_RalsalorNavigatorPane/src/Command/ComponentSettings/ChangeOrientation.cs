/*
 * Sets one orientation on every grid component of the selected markers, ignoring focus, and falls
 * back to Horizontal whenever a value is missing.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Orientation of all lines and cells of the selected markers, whichever one has focus.
    /// </summary>
    public class ChangeOrientation : ChangeSettingsPerMarkerLineBase<Orientation?, IGridComponentSettings>
    {
        /// <summary>
        /// Horizontal fills in for a null component when reading and for a null target when
        /// writing.
        /// </summary>
        private const Orientation DefaultValue = Orientation.Horizontal;

        public ChangeOrientation(INavigatorViewModelCore navigatorViewModel,
            Orientation? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// False makes the base class change all lines and cells instead of the focused one.
        /// </summary>
        protected override bool FollowFocus => false;

        /// <summary>
        /// A null component reads as Horizontal, so the result is never null.
        /// </summary>
        protected override Orientation? CreateSourceSettings(IGridComponentSettings componentSettings)
             => componentSettings?.Orientation ?? DefaultValue;

        protected override void UpdateSettings(IGridComponentSettings componentSettings, Orientation? targetSetting)
        {
            // A null target resets the orientation to Horizontal. componentSettings must be
            // non-null.
            componentSettings.Orientation = targetSetting ?? DefaultValue;
        }
    }
}
