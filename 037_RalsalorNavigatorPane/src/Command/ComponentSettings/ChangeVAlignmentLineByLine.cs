/*
 * Reads and writes the vertical alignment of grid component settings one settings object at a
 * time, as the per-marker-line base class expects. A null settings object or a null alignment
 * reads as Top, and clearing the target writes Top.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeVAlignmentLineByLine : ChangeSettingsPerMarkerLineBase<VAlignment?, IGridComponentSettings>
    {
        private const VAlignment DefaultValue = VAlignment.Top;

        public ChangeVAlignmentLineByLine(INavigatorViewModelCore navigatorViewModel,
            VAlignment? targetSetting,
            IMarkerSettingsService markerSettingsService,
            IEventAggregator eventAggregator)
            : base(navigatorViewModel,
                targetSetting,
                markerSettingsService,
                eventAggregator)
        {
        }

        protected override VAlignment? CreateSourceSettings(IGridComponentSettings componentSettings)
             => componentSettings?.VAlignment ?? DefaultValue;

        protected override void UpdateSettings(IGridComponentSettings componentSettings, VAlignment? targetSetting)
        {
            componentSettings.VAlignment = targetSetting ?? DefaultValue;
        }
    }
}
