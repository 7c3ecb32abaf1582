/*
 * Shared base for the left and right frame-line commands. For each marker's component list, before
 * the base applies the line change, it can widen the frame margin to half the new line thickness,
 * saving the previous margin per marker view model so undo can put it back. Margin is considered
 * only when no grid component is focused or the focused cell lies on the edge the subclass names.
 * Subclasses pick the margin property and the edge test; the neighbour and cell selection hooks
 * come from the generic base.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Enums;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Events;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Events;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System;

namespace Ralsalor.NavigatorPane.Command.ComponentSettings
{
    public abstract class ChangeFrameSide : ChangeSettingsPerMarkerLineBase<FrameLineEventArgs?, IGridComponentSettings>
    {
        /// <summary>
        /// Margins saved before a widening, keyed by marker; Add throws if the same marker is
        /// widened again before undo removes its entry.
        /// </summary>
        private readonly IDictionary<IMarkerViewModel, decimal> _savedMarginLeftInMm =
            new Dictionary<IMarkerViewModel, decimal>();

        protected ChangeFrameSide(INavigatorViewModelCore navigatorViewModel,
            FrameLineEventArgs? targetSetting, IMarkerSettingsService markerSettingsService, IEventAggregator eventAggregator) :
            base(navigatorViewModel, targetSetting, markerSettingsService, eventAggregator)
        {
        }

        protected abstract decimal GetFrameMargin(IFrameSettings frameSettings);

        protected abstract void SetFrameMargin(IFrameSettings frameSettings, decimal margin);

        protected abstract bool ShouldUpdateMarginForComponentSettings(IFrameSettings frameSettings,
            IGridComponentSettings gridComponentSettings);

        /// <summary>
        /// Only InsideOutside lines thicker than 0.025 qualify, and only when the margin is below
        /// half the thickness; e.g. thickness 0.6 and margin 0.2 gives 0.2 &lt; 0.3, so the margin
        /// becomes 0.3. A null target fails the pattern.
        /// </summary>
        private bool ShouldUpdateMargin(IFrameSettings frameSettings,
            FrameLineEventArgs? targetSetting) =>
            targetSetting is { Type: FrameLineType.InsideOutside, Thickness: > (decimal)0.025 } &&
            GetFrameMargin(frameSettings) < targetSetting.Value.Thickness! / 2;

        protected override void UpdateSettings(ComponentSettingsList components,
            FrameLineEventArgs? targetSetting)
        {
            // SingleOrDefault throws if a marker holds more than one frame settings.
            var frameSettings = components.OfType<IFrameSettings>()
                .SingleOrDefault();

            if (frameSettings == null)
            {
                // Without a frame the line change is not applied to this marker at all.
                return;
            }

            // A focused cell off the relevant edge gets the line change but leaves the margin
            // alone.
            if (!ShouldUpdateMarginForComponentViewModel(frameSettings, components.MarkerViewModel))
            {
                base.UpdateSettings(components, targetSetting);
                return;
            }

            if (ShouldUpdateMargin(frameSettings, targetSetting))
            {
                // The old margin is saved before being overwritten so undo can restore it.
                _savedMarginLeftInMm.Add(components.MarkerViewModel, GetFrameMargin(frameSettings));
                SetFrameMargin(frameSettings, targetSetting.Value.Thickness.Value / 2m);
            }

            base.UpdateSettings(components, targetSetting);
        }

        protected override void UndoUpdateSettingsFor(int index)
        {
            // ComponentsList comes from the base; index selects the marker whose change is undone.
            var componentSettings = ComponentsList[index];
            var frameSettings = componentSettings.OfType<IFrameSettings>()
                .SingleOrDefault();

            if (frameSettings == null)
            {
                // Mirrors UpdateSettings: with no frame, nothing was changed, so the base undo is
                // skipped too.
                return;
            }

            // Restores the margin first and removes the entry so a later update can save a new
            // one.
            if (_savedMarginLeftInMm.TryGetValue(componentSettings.MarkerViewModel, out var val))
            {
                SetFrameMargin(frameSettings, val);
                _savedMarginLeftInMm.Remove(componentSettings.MarkerViewModel);
            }

            base.UndoUpdateSettingsFor(index);
        }

        private bool ShouldUpdateMarginForComponentViewModel(IFrameSettings iFrameSettings, IMarkerViewModel markerViewModel)
        {
            // The first focused grid component decides; with none focused the margin is always
            // considered.
            var componentViewModel = markerViewModel.ComponentsViewModel.OfType<IGridComponentViewModel>().FirstOrDefault(e => e.IsFocused);
            if (componentViewModel == null)
            {
                return true;
            }
            // The cast throws if the focused component's settings are not grid settings.
            var gridComponentSettings = (IGridComponentSettings)componentViewModel.Settings;
            return ShouldUpdateMarginForComponentSettings(iFrameSettings, gridComponentSettings);
        }
    }
}
