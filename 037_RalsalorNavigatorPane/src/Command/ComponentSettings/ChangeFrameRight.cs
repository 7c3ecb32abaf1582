/*
 * Sets the right frame line of the focused grid cells of each marker, and copies it onto the left
 * edge of the cell that follows them. It fills in the same hooks as ChangeFrameLeft for
 * ChangeFrameSide: finding the neighbour, choosing cells along the right edge of a span, writing
 * type, thickness and half-thickness padding, and reading a cell's current right line. The
 * neighbour search uses the base's CellComponentViewModel settings when they are grid settings, so
 * spans are respected. The shared margin logic is considered only when the focused cell is in the
 * frame's last column.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;
using System.Collections.Generic;
using System.Linq;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeFrameRight : ChangeFrameSide
    {
        public ChangeFrameRight(INavigatorViewModelCore navigatorViewModel,
            FrameLineEventArgs? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator) :
            base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        protected override IGridComponentSettings? GetRelatedTextBoxSettings(
            IGridComponentSettings textBoxSettings,
            IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings)
        {
            // Settings of the cell view model held by the base; null when absent or not grid
            // settings.
            var parentTextBoxSettings = (CellComponentViewModel?.Settings as IGridComponentSettings);

            if (parentTextBoxSettings != null)
            {
                // With those settings the neighbour starts just past their column span, e.g. Col 1
                // with ColSpan 3 gives Col 4, in the same row and area.
                return componentSettings.SingleOrDefault(e =>
                    e.Row == textBoxSettings.Row && e.Col == parentTextBoxSettings.Col + parentTextBoxSettings.ColSpan &&
                    e.Area == parentTextBoxSettings.Area);
            }

            // Without them the search is one column right of textBoxSettings in the same row, in
            // any area; more than one match throws.
            return componentSettings.SingleOrDefault(e =>
                e.Row == textBoxSettings.Row && e.Col == textBoxSettings.Col + 1);
        }

        protected override IList<IGridComponentSettings> GetSettingsForModificationOfFocused(
            IGridComponentSettings textBoxSettings,
            IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings)
        {
            // The right edge is the last column of the span, Col + ColSpan - 1, over rows Row to
            // Row + RowSpan - 1; e.g. Col 2, ColSpan 2, Row 0, RowSpan 1 selects only column 3,
            // row 0. No match gives an empty list.
            return componentSettings.Where(e =>
                    e.Col == textBoxSettings.Col + (textBoxSettings.ColSpan - 1) && e.Row >= textBoxSettings.Row &&
                    ((e.Row < textBoxSettings.Row + textBoxSettings.RowSpan)) &&
                    e.Area == textBoxSettings.Area)
                .ToList();
        }

        /// <summary>
        /// Fallback used wherever targetSetting is null: a Right line of type None.
        /// </summary>
        private static readonly FrameLineEventArgs _default =
            new(Core.Enums.FrameSide.Right, Norbeza.Core.Components.Enums.FrameLineType.None);

        protected override void UpdateRelatedSettings(IGridComponentSettings? relatedTextBoxSettings,
            FrameLineEventArgs? targetSetting)
        {
            // The neighbour's left edge meets this cell's right edge, so it takes the same type,
            // thickness and half-thickness padding.
            relatedTextBoxSettings.CellFeatures.Left.Type = (targetSetting ?? _default).Type;
            relatedTextBoxSettings.CellFeatures.Left.Thickness = (targetSetting ?? _default).Thickness;
            relatedTextBoxSettings.CellFeatures.Left.Padding = (targetSetting ?? _default).Thickness * (decimal)0.5;
        }

        /// <summary>
        /// Reads the cell's current right line into a FrameLineEventArgs, or returns the default
        /// for null settings.
        /// </summary>
        protected override FrameLineEventArgs? CreateSourceSettings(IGridComponentSettings componentSettings) =>
            componentSettings == null
                ? _default
                : new FrameLineEventArgs(Core.Enums.FrameSide.Right, componentSettings.CellFeatures.Right.Type,
                    componentSettings.CellFeatures.Right.Thickness);

        protected override void UpdateSettings(IGridComponentSettings componentSettings,
            FrameLineEventArgs? targetSetting)
        {
            componentSettings.CellFeatures.Right.Type = (targetSetting ?? _default).Type;
            componentSettings.CellFeatures.Right.Thickness = (targetSetting ?? _default).Thickness;
            componentSettings.CellFeatures.Right.Padding = (targetSetting ?? _default).Thickness * (decimal)0.5;
        }

        /// <summary>
        /// Reads and writes MarginLeftInMm, the same property ChangeFrameLeft uses.
        /// </summary>
        protected override decimal GetFrameMargin(IFrameSettings frameSettings) =>
            frameSettings.MarginLeftInMm;

        protected override void SetFrameMargin(IFrameSettings frameSettings, decimal margin) =>
            frameSettings.MarginLeftInMm = margin;

        /// <summary>
        /// Only the last column touches the frame's right edge, e.g. with 5 columns only Col 4.
        /// </summary>
        protected override bool ShouldUpdateMarginForComponentSettings(IFrameSettings frameSettings,
            IGridComponentSettings gridComponentSettings) =>
            gridComponentSettings.Col == frameSettings.ColumnsNumber - 1;
    }
}
