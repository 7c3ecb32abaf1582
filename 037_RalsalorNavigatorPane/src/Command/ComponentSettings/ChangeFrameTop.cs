/*
 * Changes the top frame line of grid cells in the navigator, as the top-side variant of
 * ChangeFrameSide. The base class drives the flow and calls these overrides. They pick the cells
 * to change and the neighbouring cell above, read the current top line as the source setting, and
 * write type, thickness and padding. They also read and write the frame's top margin. A null
 * target setting falls back to DefaultFrameLine, a top line of type None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;
using System.Collections;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public class ChangeFrameTop : ChangeFrameSide
    {
        /// <summary>
        /// Fallback used when no target or component is given; because it is static and shared,
        /// every null path writes the same None line.
        /// </summary>
        private static readonly FrameLineEventArgs DefaultFrameLine = new FrameLineEventArgs(FrameSide.Top, FrameLineType.None);

        public ChangeFrameTop(INavigatorViewModelCore navigatorViewModel, FrameLineEventArgs? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator)
            : base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        protected override IGridComponentSettings GetRelatedTextBoxSettings(IGridComponentSettings textBoxSettings, IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings)
        {
            // The related cell is the one directly above: same column and area, row minus one,
            // whose bottom edge touches this cell's top. SingleOrDefault yields null when there is
            // no such cell, for example in row 0, and throws if more than one matches.
            return componentSettings.SingleOrDefault(e => e.Col == textBoxSettings.Col && e.Row == textBoxSettings.Row - 1 && e.Area == textBoxSettings.Area);
        }

        protected override IList<IGridComponentSettings> GetSettingsForModificationOfFocused(IGridComponentSettings textBoxSettings, IExtendedComponentSettingsList<IGridComponentSettings, FrameLineEventArgs?> componentSettings)
        {
            // A cell spanning several columns has a top edge over all of them. For example, Col 2
            // with ColSpan 3 selects the cells in columns 2, 3 and 4 of the same row and area.
            if (textBoxSettings.ColSpan > 1)
            {
                return componentSettings.Where(e => e.Row == textBoxSettings.Row && e.Col >= textBoxSettings.Col && e.Col < textBoxSettings.Col + textBoxSettings.ColSpan && e.Area == textBoxSettings.Area).ToList();
            }

            return new List<IGridComponentSettings> { textBoxSettings };
        }

        protected override void UpdateRelatedSettings(IGridComponentSettings relatedTextBoxSettings, FrameLineEventArgs? targetSetting)
        {
            // Copies the new top line onto the upper neighbour's bottom line, so the shared border
            // matches from both sides.
            relatedTextBoxSettings.CellFeatures.Bottom.Type = (targetSetting ?? DefaultFrameLine).Type;
            relatedTextBoxSettings.CellFeatures.Bottom.Thickness = (targetSetting ?? DefaultFrameLine).Thickness;
            // Padding is always half the thickness, for example 0.4 gives 0.2, and the same rule
            // is used in UpdateSettings.
            relatedTextBoxSettings.CellFeatures.Bottom.Padding = (targetSetting ?? DefaultFrameLine).Thickness * 0.5m;
        }

        protected override FrameLineEventArgs? CreateSourceSettings(IGridComponentSettings componentSettings)
        {
            // A null component gives the default None line rather than failing.
            return componentSettings == null ? DefaultFrameLine : new FrameLineEventArgs(FrameSide.Top, componentSettings.CellFeatures.Top.Type, componentSettings.CellFeatures.Top.Thickness);
        }

        protected override void UpdateSettings(IGridComponentSettings componentSettings, FrameLineEventArgs? targetSetting)
        {
            componentSettings.CellFeatures.Top.Type = (targetSetting ?? DefaultFrameLine).Type;
            componentSettings.CellFeatures.Top.Thickness = (targetSetting ?? DefaultFrameLine).Thickness;
            componentSettings.CellFeatures.Top.Padding = (targetSetting ?? DefaultFrameLine).Thickness * 0.5m;
        }

        protected override decimal GetFrameMargin(IFrameSettings frameSettings)
        {
            return frameSettings.MarginTopInMm;
        }

        protected override void SetFrameMargin(IFrameSettings frameSettings, decimal margin)
        {
            frameSettings.MarginTopInMm = margin;
        }

        protected override bool ShouldUpdateMarginForComponentSettings(IFrameSettings frameSettings, IGridComponentSettings gridComponentSettings)
        {
            // Only cells in the first row lie on the frame's top edge, so only they affect the top
            // margin.
            return gridComponentSettings.Row == 0;
        }
    }
}
