/*
 * Sets the horizontal alignment of grid components through the per-line base class. This class
 * only supplies how to read the current value of one component and how to write a new one, and
 * Left fills in wherever a value is missing.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Horizontal alignment of the focused line or cell, or of all lines and cells of the selected markers.
    /// </summary>
    public class ChangeAlignmentLineByLine : ChangeSettingsPerMarkerLineBase<Alignment?, IGridComponentSettings>
    {
        private const Alignment DefaultValue = Alignment.Left;

        public ChangeAlignmentLineByLine(INavigatorViewModelCore navigatorViewModel,
            Alignment? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        /// <summary>
        /// A null component reads as Left, so this method never returns null.
        /// </summary>
        protected override Alignment? CreateSourceSettings(IGridComponentSettings componentSettings)
             => componentSettings?.Alignment ?? DefaultValue;

        protected override void UpdateSettings(IGridComponentSettings componentSettings, Alignment? targetSetting)
        {
            // A null target writes Left rather than leaving the alignment as it was.
            // componentSettings is dereferenced here, so it must not be null.
            componentSettings.Alignment = targetSetting ?? DefaultValue;
        }
    }
}
