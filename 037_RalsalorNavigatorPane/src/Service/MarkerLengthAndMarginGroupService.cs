/*
 * Exposes commands that change the length mode, margin mode, length and left position of the
 * selected markers, and their left/right and top/bottom margins, with separate margin commands
 * that apply to all markers. Each execute handler takes the shared Locker, drops null input and
 * anything arriving while ReloadMode is set, then wraps the value in an undo/redo command object
 * and publishes it on RunUndoRedoCommandEvent instead of changing markers itself. Can-execute
 * checks combine selection, frame width, alignment and margin mode, media width and whether the
 * media is a ladder type. When the selection changes, the shared frame settings of the selected
 * markers are published back as current values, with null where they differ, and command
 * availability is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Core.ViewModels;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.NavigatorPane.Command.ComponentSettings;
using Alignment = Norbeza.Core.Components.Enums.Alignment;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using MarginMode = Norbeza.Core.Components.Enums.MarginMode;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.NavigatorPane.Service
{
    /// <summary>
    /// The base class supplies EventAggregator, Locker, ReloadMode and NavigatorViewModel, and
    /// calls the two overridden hooks when the view model or the selection changes.
    /// </summary>
    public class MarkerLengthAndMarginGroupService : OperateOnMarkerServiceBase, IMarkerLengthAndMarginGroupService, IMarkerSettingsService
    {
        /// <summary>
        /// Passed to most undo/redo commands built here, but not to ChangeLeftMargin,
        /// ChangeMarginMode or ChangeLengthMode.
        /// </summary>
        private readonly INavigatorManagementService _navigatorManagementService;

        /// <summary>
        /// The StructDelegateCommand handlers for the value-type commands receive nullable
        /// parameters (LengthMode?, MarginMode?, int?), so each one checks for null before using
        /// the value.
        /// </summary>
        private readonly StructDelegateCommand<LengthMode> _changeLengthMode;
        private readonly StructDelegateCommand<MarginMode> _changeMarginMode;
        private readonly DelegateCommand<MarkerLength> _changeMarkerLength;
        private readonly StructDelegateCommand<int> _changeLeftMargin;
        private readonly DelegateCommand<TopMargin> _changeTopBottomMarginForAllMarkers;
        private readonly DelegateCommand<LeftMargin> _changeLeftRightMarginForAllMarkers;
        private readonly DelegateCommand<TopMargin> _changeTopBottomMargin;
        private readonly DelegateCommand<LeftMargin> _changeLeftRightMargin;



        /// <summary>
        /// Subscriptions use ?. on GetEvent, so a missing event is skipped rather than throwing.
        /// </summary>
        public MarkerLengthAndMarginGroupService(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService)
            : base(eventAggregator)
        {
            _navigatorManagementService = navigatorManagementService;
            // A length mode change affects the margin mode, marker length and left margin
            // commands, because their can-execute checks read frame widths.
            EventAggregator.GetEvent<SettingsChangedEvent<LengthMode?>>()?.Subscribe(OnChangedSettingsLength);
            EventAggregator.GetEvent<SettingsChangedEvent<Alignment?>>()?.Subscribe(OnChangedSettingsAlignment);
            EventAggregator.GetEvent<ChangedMediaEvent>()?.Subscribe(OnChangedMediaEvent);
            EventAggregator.GetEvent<SettingsChangedEvent<MarginMode?>>()?.Subscribe(OnChangedSettingsMarginMode);
           
            _changeLengthMode = new StructDelegateCommand<LengthMode>(OnChangeLengthMode, CanChangeLengthMode);
            _changeMarginMode = new StructDelegateCommand<MarginMode>(OnChangeMarginMode, CanChangeMarginMode);
            _changeMarkerLength = new DelegateCommand<MarkerLength>(OnChangeMarkerLength, CanChangeMarkerLength);
            _changeLeftMargin = new StructDelegateCommand<int>(OnChangeLeftMargin, CanChangeLeftMargin);
            _changeLeftRightMarginForAllMarkers = new DelegateCommand<LeftMargin>(OnChangeLeftRightMarginForAllMarkers, CanChangeLeftRightMarginForAllMarkers);
            _changeTopBottomMarginForAllMarkers = new DelegateCommand<TopMargin>(OnChangeTopBottomMarginForAllMarkers, CanChangeTopBottomMarginForAllMarkers);
            _changeLeftRightMargin = new DelegateCommand<LeftMargin>(OnChangeLeftRightMargin, CanChangeLeftRightMargin);
            _changeTopBottomMargin = new DelegateCommand<TopMargin>(OnChangeTopBottomMargin, CanChangeTopBottomMargin);
        }

        /// <summary>
        /// Only marker length is refreshed here, since its can-execute is the one that reads the
        /// media width.
        /// </summary>
        private void OnChangedMediaEvent(ChangedMediaData e)
        {
            ChangeMarkerLength.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Unlike the per-selection variants, the all-markers checks need a loaded view model but
        /// no selected markers.
        /// </summary>
        private bool CanChangeTopBottomMarginForAllMarkers(TopMargin e)
        {
            lock (Locker)
            {
                return e != null && NavigatorViewModel != null && IsNotLadderMedia();
            }
        }

        private bool CanChangeLeftRightMarginForAllMarkers(LeftMargin e)
        {
            lock (Locker)
            {
                return e != null && NavigatorViewModel != null && IsNotLadderMedia();
            }
        }
        
        /// <summary>
        /// Same pattern as every execute handler: null input and input arriving while ReloadMode is
        /// set produce no command, so no undo/redo entry is created for them.
        /// </summary>
        private void OnChangeTopBottomMarginForAllMarkers(TopMargin e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                // The margin is not applied here. The command object carries the view model,
                // value, this service and both services, and is run by whoever handles
                // RunUndoRedoCommandEvent.
                var changeLeftMargin = new ChangeTopBottomMarginForAllMarkers(NavigatorViewModel, e, this, EventAggregator, _navigatorManagementService);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeLeftMargin);
            }
        }
        private void OnChangeTopBottomMargin(TopMargin e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                var changeLeftMargin = new ChangeTopBottomMargin(NavigatorViewModel, e, this, EventAggregator, _navigatorManagementService);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeLeftMargin);
            }
        }
        private void OnChangeLeftRightMarginForAllMarkers(LeftMargin e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                var changeLeftMargin = new ChangeLeftRightMarginForAllMarkers(NavigatorViewModel, e, this, EventAggregator, _navigatorManagementService);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeLeftMargin);
            }
        }

        private void OnChangeLeftRightMargin(LeftMargin e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                var changeLeftMargin = new ChangeLeftRightMargin(NavigatorViewModel, e, this, EventAggregator, _navigatorManagementService);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeLeftMargin);
            }
        }
        
        /// <summary>
        /// Per-selection margin commands need at least one selected marker and non-ladder media.
        /// </summary>
        private bool CanChangeTopBottomMargin(TopMargin e)
        {
            lock (Locker)
            {
                return e != null && CanChangeSelected() && IsNotLadderMedia();
            }
        }

        private bool CanChangeLeftRightMargin(LeftMargin e)
        {
            lock (Locker)
            {
                return e != null && CanChangeSelected() && IsNotLadderMedia();
            }
        }
        
        /// <summary>
        /// CanChangeLeftMargin requires default alignment and margin mode on every selected frame,
        /// so changes to either setting refresh it.
        /// </summary>
        private void OnChangedSettingsMarginMode(MarginMode? e)
        {
            ChangeLeftMargin.RaiseCanExecuteChanged();
        }

        private void OnChangedSettingsAlignment(Alignment? arg)
        {
            ChangeLeftMargin.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Unlike the other handlers, this one passes the nullable value on as it is, and its
        /// command gets no navigator management service.
        /// </summary>
        private void OnChangeLeftMargin(int? e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                var changeLeftMargin = new ChangeLeftMargin(NavigatorViewModel, e, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeLeftMargin);
            }
        }

        private void OnChangeMarkerLength(MarkerLength e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                // Skips the command when every selected frame width is already within 0.1 of the
                // requested length. For example, widths 50 and 50.05 with a request of 50 publish
                // nothing. A null request counts as 0, and a selection with no frame settings also
                // counts as the same setting.
                if (IsSameSetting(e)) return;

                var changeMarkerLength = new ChangeMarkerLength(NavigatorViewModel, e, this, EventAggregator, _navigatorManagementService);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeMarkerLength);
            }
        }

        /// <summary>
        /// Refreshes the three commands whose can-execute depends on frame width, via
        /// CanChangeSelectedByLength.
        /// </summary>
        private void OnChangedSettingsLength(LengthMode? e)
        {
            ChangeMarginMode.RaiseCanExecuteChanged();

            ChangeMarkerLength.RaiseCanExecuteChanged();

            ChangeLeftMargin.RaiseCanExecuteChanged();
        }

        private void OnChangeMarginMode(MarginMode? e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                // The cast is safe only because of the null check above.
                var changeLeftMargin = new ChangeMarginMode(NavigatorViewModel, (MarginMode) e, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeLeftMargin);
            }
        }

        private void OnChangeLengthMode(LengthMode? e)
        {
            lock (Locker)
            {
                if (e == null)
                {
                    return;
                }

                if (ReloadMode)
                {
                    return;
                }

                var changeNotificationType = new ChangeLengthMode(NavigatorViewModel, (LengthMode) e, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeNotificationType);
            }
        }

        /// <summary>
        /// CanChangeSelected runs first, and short-circuiting keeps the later helpers, which
        /// dereference NavigatorViewModel directly, from running when there is no view model.
        /// </summary>
        private bool CanChangeLeftMargin(int? e)
        {
            lock (Locker)
            {
                return e != null && CanChangeSelected() && CanChangeSelectedByLength() && CanChangeSelectedByAlignmentAndMarginMode() && IsNotLadderMedia();
            }
        }
        
        /// <summary>
        /// Marker length is editable only when no selected frame has zero width and the media width
        /// is 0.
        /// </summary>
        private bool CanChangeMarkerLength(MarkerLength e)
        {
            lock (Locker)
            {
                return e != null && CanChangeSelected() && CanChangeSelectedByLength() && CanChangeSelectedByMediaWidth() && IsNotLadderMedia();
            }
        }

        private bool CanChangeMarginMode(MarginMode? e)
        {
            lock (Locker)
            {
                return e != null && CanChangeSelected() && CanChangeSelectedByLength() && IsNotLadderMedia();
            }
        }

        /// <summary>
        /// The parameter is ignored, so a null argument can still be allowed.
        /// </summary>
        private bool CanChangeLengthMode(LengthMode? e)
        {
            lock (Locker)
            {
                return CanChangeSelected() && CanChangeSelectedByMediaWidth() && IsNotLadderMedia();
            }
        }

        public StructDelegateCommand<LengthMode> ChangeLengthMode => _changeLengthMode;

        public StructDelegateCommand<MarginMode> ChangeMarginMode => _changeMarginMode;

        public DelegateCommand<MarkerLength> ChangeMarkerLength => _changeMarkerLength;

        public StructDelegateCommand<int> ChangeLeftMargin => _changeLeftMargin;

        public DelegateCommand<TopMargin> ChangeTopBottomMarginForAllMarkers => _changeTopBottomMarginForAllMarkers;
        public DelegateCommand<LeftMargin> ChangeLeftRightMarginForAllMarkers => _changeLeftRightMarginForAllMarkers;

        /// <summary>
        /// The all-markers commands are always refreshed, since they depend only on the view model
        /// and the media. The selection-based ones are refreshed only when the selected state
        /// differs from the state before the view model was replaced.
        /// </summary>
        protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
        {
            ChangeLeftRightMarginForAllMarkers.RaiseCanExecuteChanged();
            ChangeTopBottomMarginForAllMarkers.RaiseCanExecuteChanged();
            if (isPreviousSelected == CanChangeSelected())
            {
                return;
            }

            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Does not include the two all-markers margin commands; those are refreshed in
        /// NavigatorViewModelReplaced.
        /// </summary>
        private void RaiseCanExecuteChanged()
        {
            ChangeMarginMode.RaiseCanExecuteChanged();

            ChangeLengthMode.RaiseCanExecuteChanged();

            ChangeMarkerLength.RaiseCanExecuteChanged();

            ChangeLeftMargin.RaiseCanExecuteChanged();
            ChangeLeftRightMargin.RaiseCanExecuteChanged();
            ChangeTopBottomMargin.RaiseCanExecuteChanged();
        }

        private bool CanChangeSelected()
        {
            // A null view model or controller list gives null > 0, which is false.
            return NavigatorViewModel?.SelectedMarkerControllers?.Count > 0;
        }

        /// <summary>
        /// When the view model, media or dimension is null, neither type test matches and the media
        /// counts as not ladder.
        /// </summary>
        private bool IsNotLadderMedia()
        {
            var mediaDimension = NavigatorViewModel?.DocumentMedia?.MediaDimension;
            return !(mediaDimension is ILadderMediaDimension) && !(mediaDimension is IWmLadderMediaDimension);
        }

        /// <summary>
        /// All returns true for an empty sequence, so a selection without frame settings passes. A
        /// null controller list yields false.
        /// </summary>
        private bool CanChangeSelectedByLength()
        {
            return NavigatorViewModel.SelectedMarkerControllers?
                .Select(c => c?.ViewModel)
                .Where(c => c != null)
                .SelectMany(c => c.GetComponentsSettings())
                .OfType<IFrameSettings>()
                .All(c => c.Width != decimal.Zero) ?? false;
        }

        private bool IsSameSetting(MarkerLength e)
        {
            return NavigatorViewModel.SelectedMarkerControllers?
                .Select(c => c?.ViewModel)
                .Where(c => c != null)
                .SelectMany(c => c.GetComponentsSettings())
                .OfType<IFrameSettings>()
                .All(c => Math.Abs((double) c.Width - e.DoubleValue.GetValueOrDefault()) < 0.1) ?? false;
        }

        /// <summary>
        /// A width of exactly 0 allows length changes; any non-zero media width blocks them.
        /// </summary>
        private bool CanChangeSelectedByMediaWidth()
        {
            return NavigatorViewModel.DocumentMedia.MediaDimension.MediaWidth == 0;
        }

        /// <summary>
        /// Both values must equal their enum default, meaning the underlying value 0.
        /// </summary>
        private bool CanChangeSelectedByAlignmentAndMarginMode()
        {
            return NavigatorViewModel.SelectedMarkerControllers?
                .Select(c => c?.ViewModel)
                .Where(c => c != null)
                .SelectMany(c => c.GetComponentsSettings())
                .OfType<IFrameSettings>()
                .All(c => c.Alignment == default(Alignment) && c.MarginMode == default(MarginMode)) ?? false;
        }

      
        /// <summary>
        /// View models that are null contribute an empty settings list instead of throwing.
        /// Can-execute is refreshed even when nothing is published.
        /// </summary>
        protected override void SelectedMarkerChanged()
        {
            var selectedMarkerSetting = NavigatorViewModel.SelectedMarkerControllers?
                .Select(c => c.ViewModel)
                .SelectMany(c => c?.GetComponentsSettings() ?? new List<IComponentSettings>())
                .OfType<IFrameSettings>()
                .ToList();
            // With no frame settings, no values are published, because the checks below need a
            // first element.
            if (selectedMarkerSetting?.Count>0)
            {
                CheckSelectedMarkerSettings(selectedMarkerSetting);
            }
            RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Every published value is compared against the first frame's settings. Matching values
        /// are published as they are; mixed values are published as null so the view can show an
        /// indeterminate state.
        /// </summary>
        private void CheckSelectedMarkerSettings(List<IFrameSettings> selectedMarkerSetting)
        {
            var firstMarkerSetting = selectedMarkerSetting.First();
            if (selectedMarkerSetting.All(c => c.MarginMode == firstMarkerSetting.MarginMode))
            {
                PublishNewSettingsValue<MarginMode?>(firstMarkerSetting.MarginMode);
            }
            else
            {
                PublishNewSettingsValue<MarginMode?>(null);
            }

            // A zero width on the first frame shows Auto, but only if all widths are zero. A
            // non-zero width shows Custom, but only if no width is zero. A mix of both publishes
            // null for the mode.
            if (firstMarkerSetting.Width == decimal.Zero)
            {
                PublishNewSettingsValue(selectedMarkerSetting.All(c => c.Width == firstMarkerSetting.Width) ? (LengthMode?)LengthMode.Auto : null);
                // For a zero-width first frame, the length comes from the view model width instead
                // of the frame width; see LoadMarkerLengthValue(IFrameSettings).
                PublishNewSettingsValue(LoadMarkerLengthValue(firstMarkerSetting));
            }
            else
            {
                PublishNewSettingsValue(selectedMarkerSetting.All(c => c.Width != decimal.Zero) ? (LengthMode?)LengthMode.Custom : null);
                // For a non-zero first frame, the length is the shared frame width, or null when
                // the widths differ.
                PublishNewSettingsValue(LoadMarkerLengthValue(selectedMarkerSetting, firstMarkerSetting));
            }

            // The left position is published as int?, and null means the selected frames differ.
            PublishNewSettingsValue(selectedMarkerSetting.All(c => c.Left == firstMarkerSetting.Left) ? firstMarkerSetting.Left : (int?) null);
            // Margins are wrapped in LeftMargin and TopMargin even when null, so a wrapper with a
            // null value signals mixed margins.
            PublishNewSettingsValue(new LeftMargin(selectedMarkerSetting.All(c => c.MarginLeftInMm == firstMarkerSetting.MarginLeftInMm) ? (double?) firstMarkerSetting.MarginLeftInMm : null));
            PublishNewSettingsValue(new TopMargin(selectedMarkerSetting.All(c => c.MarginTopInMm == firstMarkerSetting.MarginTopInMm) ? (double?)firstMarkerSetting.MarginTopInMm : null));
        }

        private MarkerLength LoadMarkerLengthValue(IFrameSettings e)
        {
            // Compares the width of the controllers' view models, not the frame widths. Only when
            // all of them are equal is a length calculated.
            var controllers = NavigatorViewModel.SelectedMarkerControllers.Where(x => x.ViewModel != null).ToList();
            var length = controllers.All(x => x.ViewModel.Width == controllers[0].ViewModel.Width)
                ? CalculateLengthBasedOnWidthAndDefaultSize(e)
                : (double?)null;
            return new MarkerLength(length);
        }

        /// <summary>
        /// A zero frame width falls back to the view model width; any other width is used directly.
        /// </summary>
        private double? CalculateLengthBasedOnWidthAndDefaultSize(IFrameSettings e)
        {
            if (e.Width == decimal.Zero)
            {
                return GetWidthBasedOnDefaultSize();
            }

            return GetLengthBasedOnFrameSettings(e);
        }

        /// <summary>
        /// Divides the first non-null view model width by 12. For example, a width of 600 yields a
        /// length of 50.
        /// </summary>
        private double? GetWidthBasedOnDefaultSize()
        {
            var markerController = NavigatorViewModel.SelectedMarkerControllers.First(x => x.ViewModel != null);
            return markerController.ViewModel.Width / 12d;
        }

        /// <summary>
        /// Converts the decimal frame width to double without rounding it to a step.
        /// </summary>
        private double? GetLengthBasedOnFrameSettings(IFrameSettings e)
        {
            return (double?) e.Width;
        }

        /// <summary>
        /// Used for the non-zero-width case. When all frame widths equal the first one, that width
        /// becomes the length; otherwise the length is null.
        /// </summary>
        private MarkerLength LoadMarkerLengthValue(IEnumerable<IFrameSettings> allSettingsComponents,  IFrameSettings firstMarkerSetting)
        {
            var length = allSettingsComponents.All(x => x.Width == firstMarkerSetting.Width)
                ? GetLengthBasedOnFrameSettings(firstMarkerSetting)
                : (double?)null;
            return new MarkerLength(length);
        }

        /// <summary>
        /// These two per-selection margin commands are exposed here, apart from the other command
        /// properties; RaiseCanExecuteChanged refreshes them with the rest.
        /// </summary>
        public DelegateCommand<TopMargin> ChangeTopBottomMargin => _changeTopBottomMargin;
        public DelegateCommand<LeftMargin> ChangeLeftRightMargin => _changeLeftRightMargin;
    }
}
