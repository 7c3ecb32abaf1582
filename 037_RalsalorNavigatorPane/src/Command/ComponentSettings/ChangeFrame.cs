/*
 * Gives the cells of the selected markers one frame on all four sides, through the per-line base
 * class. The read method captures each side's type and thickness as a FrameInfo, and the write
 * method copies them back side by side. Each side's padding is derived from its thickness instead
 * of being taken from the FrameInfo.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    /// <summary>
    /// Sets all four frame lines of the focused cell, or of all cells of the selected markers, to
    /// one line type and thickness; padding is half the thickness as for single sides.
    /// </summary>
    public class ChangeFrame : ChangeSettingsPerMarkerLineBase<FrameInfo, IGridComponentSettings>
    {
        /// <summary>
        /// A single frame type and thickness become one FrameInfo. The base class receives it as
        /// the target for every affected cell.
        /// </summary>
        public ChangeFrame(INavigatorViewModelCore navigatorViewModel, Frame frame, decimal thickness,
            IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, new FrameInfo(frame, thickness), markerSettingsService, eventAggregator)
        {
        }

        protected override FrameInfo CreateSourceSettings(IGridComponentSettings componentSettings)
        {
            // Captures the cell's current sides as a FrameInfo, so the four sides can differ when
            // this value is written back.
            return new FrameInfo(componentSettings);
        }

        protected override void UpdateSettings(IGridComponentSettings componentSettings, FrameInfo targetSetting)
        {
            // All twelve writes below go through this one CellFeatures value, one type, thickness
            // and padding for each side.
            var features = componentSettings.CellFeatures;
            features.Top.Type = targetSetting.FrameTop;
            features.Top.Thickness = targetSetting.ThicknessTop;
            // Padding is always half the thickness: 2 gives 1, and 0.5 gives 0.25. Any earlier
            // padding is overwritten.
            features.Top.Padding = targetSetting.ThicknessTop * 0.5m;
            features.Bottom.Type = targetSetting.FrameBottom;
            features.Bottom.Thickness = targetSetting.ThicknessBottom;
            features.Bottom.Padding = targetSetting.ThicknessBottom * 0.5m;
            features.Left.Type = targetSetting.FrameLeft;
            features.Left.Thickness = targetSetting.ThicknessLeft;
            features.Left.Padding = targetSetting.ThicknessLeft * 0.5m;
            features.Right.Type = targetSetting.FrameRight;
            features.Right.Thickness = targetSetting.ThicknessRight;
            features.Right.Padding = targetSetting.ThicknessRight * 0.5m;
        }
    }
}
