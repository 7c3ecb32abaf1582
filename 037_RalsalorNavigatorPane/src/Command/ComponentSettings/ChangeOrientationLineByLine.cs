/*
 * Changes the orientation of grid components, following focus by the base class default, with
 * Horizontal standing in for any missing value.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Orientation of the focused line or cell, or of all lines and cells of the selected markers.
    /// </summary>
    public class ChangeOrientationLineByLine : ChangeSettingsPerMarkerLineBase<Orientation?, IGridComponentSettings>
    {
        /// <summary>
        /// Horizontal is the fallback both when a component is null on read and when the target is
        /// null on write.
        /// </summary>
        private const Orientation DefaultValue = Orientation.Horizontal;

        public ChangeOrientationLineByLine(INavigatorViewModelCore navigatorViewModel,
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
        /// A null component reads as Horizontal, so callers never get null.
        /// </summary>
        protected override Orientation? CreateSourceSettings(IGridComponentSettings componentSettings)
             => componentSettings?.Orientation ?? DefaultValue;

        protected override void UpdateSettings(IGridComponentSettings componentSettings, Orientation? targetSetting)
        {
            // A null target resets the orientation to Horizontal instead of keeping it. The
            // component is dereferenced and must not be null.
            componentSettings.Orientation = targetSetting ?? DefaultValue;
        }
    }
}
