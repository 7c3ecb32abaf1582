/*
 * Sets the left frame line of the focused grid cells of each marker, and copies it onto the right
 * edge of the cell next to them on the left. The class only fills in the hooks that
 * ChangeFrameSide and its base call: finding the neighbour, choosing which cells to change,
 * writing line type, thickness and padding, reading a cell's current left line, and picking the
 * frame margin property. The shared base decides whether the frame margin grows as well, which is
 * considered only when the focused cell sits in column 0.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeFrameLeft : ChangeFrameSide
    {
        public ChangeFrameLeft(INavigatorViewModelCore navigatorViewModel,
            FrameLineEventArgs? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator) :
            base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        /// <summary>
        /// The neighbour is the cell in the same row and area one column to the left, e.g. Row 2,
        /// Col 3 gives Row 2, Col 2; SingleOrDefault yields null when there is none and throws if
        /// several match.
        /// </summary>
        protected override IGridComponentSettings? GetRelatedTextBoxSettings(
            IGridComponentSettings textBoxSettings,
            IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings) =>
            componentSettings.SingleOrDefault(e =>
                e.Row == textBoxSettings.Row && e.Col == textBoxSettings.Col - 1 && e.Area == textBoxSettings.Area);

        protected override IList<IGridComponentSettings> GetSettingsForModificationOfFocused(
            IGridComponentSettings textBoxSettings,
            IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings)
        {
            // A cell spanning rows has a left edge made of every cell in its column and area whose
            // row lies in the span, e.g. Row 4 with RowSpan 3 selects rows 4, 5 and 6, the cell
            // itself included.
            if (textBoxSettings.RowSpan > 1)
            {
                return componentSettings.Where(e =>
                        e.Col == textBoxSettings.Col && e.Row >= textBoxSettings.Row &&
                        ((e.Row < textBoxSettings.Row + textBoxSettings.RowSpan)) &&
                        e.Area == textBoxSettings.Area)
                    .ToList();
            }

            // A cell covering a single row changes only itself.
            return new List<IGridComponentSettings>()
            {
                textBoxSettings
            };
        }

        /// <summary>
        /// Fallback used wherever targetSetting is null: a Left line of type None.
        /// </summary>
        private static readonly FrameLineEventArgs _default =
            new(Core.Enums.FrameSide.Left, Norbeza.Core.Components.Enums.FrameLineType.None);

        protected override void UpdateRelatedSettings(IGridComponentSettings? relatedTextBoxSettings,
            FrameLineEventArgs? targetSetting)
        {
            // The neighbour's right edge meets this cell's left edge, so it takes the same type
            // and thickness.
            relatedTextBoxSettings.CellFeatures.Right.Type = (targetSetting ?? _default).Type;
            relatedTextBoxSettings.CellFeatures.Right.Thickness = (targetSetting ?? _default).Thickness;
            // Padding is half the thickness, e.g. 0.4 gives 0.2; a null thickness gives a null
            // padding.
            relatedTextBoxSettings.CellFeatures.Right.Padding = (targetSetting ?? _default).Thickness * (decimal)0.5;
        }

        /// <summary>
        /// Reads the cell's current left line into a FrameLineEventArgs, or returns the default for
        /// null settings.
        /// </summary>
        protected override FrameLineEventArgs? CreateSourceSettings(IGridComponentSettings componentSettings) =>
            componentSettings == null
                ? _default
                : new FrameLineEventArgs(Core.Enums.FrameSide.Left, componentSettings.CellFeatures.Left.Type,
                    componentSettings.CellFeatures.Left.Thickness);

        protected override void UpdateSettings(IGridComponentSettings componentSettings,
            FrameLineEventArgs? targetSetting)
        {
            componentSettings.CellFeatures.Left.Type = (targetSetting ?? _default).Type;
            componentSettings.CellFeatures.Left.Thickness = (targetSetting ?? _default).Thickness;
            // Same half-thickness padding as the neighbour, so both sides of the shared edge
            // match.
            componentSettings.CellFeatures.Left.Padding = (targetSetting ?? _default).Thickness * (decimal)0.5;
        }

        /// <summary>
        /// Hook the shared margin logic uses to read and write the frame margin it compares against
        /// half the line thickness.
        /// </summary>
        protected override decimal GetFrameMargin(IFrameSettings frameSettings) =>
            frameSettings.MarginLeftInMm;

        protected override void SetFrameMargin(IFrameSettings frameSettings, decimal margin) =>
            frameSettings.MarginLeftInMm = margin;

        /// <summary>
        /// Only cells in the first column lie on the frame's left edge, so only they can trigger a
        /// margin change.
        /// </summary>
        protected override bool ShouldUpdateMarginForComponentSettings(IFrameSettings frameSettings,
            IGridComponentSettings gridComponentSettings) =>
            gridComponentSettings.Col == 0;
    }
}
