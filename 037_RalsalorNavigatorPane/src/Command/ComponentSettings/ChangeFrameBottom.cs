/*
 * Handles the bottom edge when a frame line is changed on grid cells, with each override called by
 * the base ChangeFrameSide. A cell's bottom line is read into FrameLineEventArgs. A chosen type
 * and thickness are written to the bottom of the focused cells and to the top of the cell below
 * them. For cells in the frame's last row, the frame's MarginTopInMm is read and set.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings {
    public class ChangeFrameBottom : ChangeFrameSide {
        /// <summary>
        /// A single shared fallback, reused wherever the source settings or the target setting is
        /// null.
        /// </summary>
        private static readonly FrameLineEventArgs cachedNullTypeOption = new FrameLineEventArgs(FrameSide.Bottom, 0);

        public ChangeFrameBottom(INavigatorViewModelCore navigatorViewModel, FrameLineEventArgs? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator) :
            base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator) {
        }

        protected override FrameLineEventArgs? CreateSourceSettings(IGridComponentSettings? componentSettings) {
            return
                componentSettings is not null
                    ? new FrameLineEventArgs(FrameSide.Bottom, componentSettings.CellFeatures.Bottom.Type, componentSettings.CellFeatures.Bottom.Thickness)
                    : cachedNullTypeOption;
        }

        protected override IGridComponentSettings? GetRelatedTextBoxSettings(IGridComponentSettings textBoxSettings, IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings) {
            if((CellComponentViewModel as IComponentViewModel)?.Settings is IGridComponentSettings componentsSettings) {
                // With grid settings from the cell view model, the neighbour starts just past that
                // component's row span, in the same column and area: Row 2 with RowSpan 3 gives
                // Row 5. SingleOrDefault returns null for no match and throws for several matches.
                return componentSettings.SingleOrDefault(e => e.Col == textBoxSettings.Col && e.Row == componentsSettings.Row + componentsSettings.RowSpan && e.Area == componentsSettings.Area);
            }

            // Without those settings, the lookup uses the next row and does not compare Area.
            return componentSettings.SingleOrDefault(e => e.Col == textBoxSettings.Col && e.Row == textBoxSettings.Row + 1);
        }

        protected override IList<IGridComponentSettings> GetSettingsForModificationOfFocused(IGridComponentSettings textBoxSettings, IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings) {
            // Takes each cell in the span's last row that falls in its column range and area: Row
            // 2, RowSpan 3, Col 1, ColSpan 2 selects row 4, columns 1 and 2.
            return
                componentSettings.Where(e => e.Row == textBoxSettings.Row + textBoxSettings.RowSpan - 1 && e.Col >= textBoxSettings.Col && e.Col < textBoxSettings.Col + textBoxSettings.ColSpan && e.Area == textBoxSettings.Area).ToList();
        }

        protected override void UpdateRelatedSettings(IGridComponentSettings relatedTextBoxSettings, FrameLineEventArgs? targetSetting) {
            // The cell below shares this edge, so its Top side gets the same line.
            relatedTextBoxSettings.CellFeatures.Top.Type = (targetSetting ?? cachedNullTypeOption).Type;
            relatedTextBoxSettings.CellFeatures.Top.Thickness = (targetSetting ?? cachedNullTypeOption).Thickness;
            // Padding is half the thickness, so a thickness of 0.4 gives 0.2.
            relatedTextBoxSettings.CellFeatures.Top.Padding = (targetSetting ?? cachedNullTypeOption).Thickness * 0.5m;
        }

        protected override void UpdateSettings(IGridComponentSettings componentSettings, FrameLineEventArgs? targetSetting) {
            componentSettings.CellFeatures.Bottom.Type = (targetSetting ?? cachedNullTypeOption).Type;
            componentSettings.CellFeatures.Bottom.Thickness = (targetSetting ?? cachedNullTypeOption).Thickness;
            componentSettings.CellFeatures.Bottom.Padding = (targetSetting ?? cachedNullTypeOption).Thickness * 0.5m;
        }

        protected override decimal GetFrameMargin(IFrameSettings frameSettings) {
            return frameSettings.MarginTopInMm;
        }

        protected override void SetFrameMargin(IFrameSettings frameSettings, decimal margin) {
            frameSettings.MarginTopInMm = margin;
        }

        protected override bool ShouldUpdateMarginForComponentSettings(IFrameSettings frameSettings, IGridComponentSettings gridComponentSettings) {
            // Row is zero-based and RowSpan is ignored, so with RowsNumber 5 only cells whose Row
            // is 4 qualify.
            return gridComponentSettings.Row == frameSettings.RowsNumber - 1;
        }
    }
}
