/*
 * Exposes marker formatting commands (frame type, cut option, orientation, alignment, vertical
 * alignment, number of text lines) and keeps their enabled state and displayed values in step with
 * the current selection. Each Do method runs under the shared lock, ignores a null argument or
 * ReloadMode, builds an undo/redo command object and publishes it through RunUndoRedoCommandEvent
 * instead of changing settings itself. CanDo methods mostly require at least one selected marker
 * controller. Selection, focus, view-model replacement, line-count and length-mode events re-query
 * CanExecute and publish either the common setting value of the selection or null when the
 * selected markers differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.NavigatorPane.Events;
using Ralsalor.NavigatorPane.Command.ComponentSettings;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Business;
using Ralsalor.Business.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    public class MarkerFormattingGroupService: OperateOnMarkerLineByLineServiceBase, IMarkerFormattingGroupService, IMarkerSettingsService
    {
        /// <summary>
        /// Factory for line-count commands; a new instance is taken for each invocation, so the
        /// Action and view model set on it belong to that one published undo/redo entry.
        /// </summary>
        private readonly Func<ChangeNumberOfLines> _createChangeNumberOfLinesCommand;

        public MarkerFormattingGroupService(IEventAggregator eventAggregator, Func<ChangeNumberOfLines> createChangeNumberOfLinesCommand) : base(eventAggregator)
        {
            _createChangeNumberOfLinesCommand = createChangeNumberOfLinesCommand;

            ChangeFrameType = new StructDelegateCommand<FrameType>(DoChangeFrameType, CanDoChangeFrameType);
            ChangeOrientation = new StructDelegateCommand<Orientation>(DoChangeOrientation, CanDoChangeOrientation);
            ChangeOrientationLineByLine = new StructDelegateCommand<Orientation>(DoChangeOrientationLineByLine, CanDoChangeOrientationLineByLine);
            ChangeAlignment = new StructDelegateCommand<Alignment>(DoChangeAlignment, CanDoChangeAlignment);
            ChangeAlignmentLineByLine = new StructDelegateCommand<Alignment>(DoChangeAlignmentLineByLine, CanDoChangeAlignmentLineByLine);
            ChangeVAlignmentLineByLine = new StructDelegateCommand<VAlignment>(DoChangeVAlignmentLineByLine, CanDoChangeVAlignmentLineByLine);
            ManipulateLines = new StructDelegateCommand<LinesOfTextActions>(DoManipulateLines, CanDoManipulateLines);
            ChangeCutOption = new StructDelegateCommand<CutOption>(DoChangeCutOption, CanDoChangeCutOption);
            ChangeCutForAllMarkersCommand = new StructDelegateCommand<CutOption>(DoChangeCutForAllMarkersCommand, CanDoChangeCutForAllMarkersCommand);

            // Line-count changes only re-query ManipulateLines, because its CanExecute depends on
            // how many text boxes each selected marker holds.
            eventAggregator.GetEvent<LinesNumberChangedEvent>().Subscribe(OnLinesNumberChanged);
            // Length-mode changes re-query the alignment commands; ChangeAlignment's CanExecute
            // checks frame widths through CheckForLengthMode.
            eventAggregator.GetEvent<SettingsChangedEvent<LengthMode?>>()?.Subscribe(OnLengthModeChanged);
        }

        /// <summary>
        /// Enabled only when the document media type is continuous; the selection is not checked,
        /// because the command applies to every marker.
        /// </summary>
        private bool CanDoChangeCutForAllMarkersCommand(CutOption? e)
        {
            lock (Locker)
                return NavigatorViewModel?.DocumentMedia?.MediaDimension?.MediaType?.IsContinous == true;
        }

        private void DoChangeCutForAllMarkersCommand(CutOption? e)
        {
            lock (Locker)
            {
                // A null cut option or active ReloadMode makes the call a no-op, so nothing
                // reaches the undo/redo pipeline.
                if (e == null || ReloadMode)
                    return;

                var changeCutForAllMarkers = new ChangeCutOptionForAllMarkers(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCutForAllMarkers);
            }
        }

        /// <summary>
        /// A single-marker cut option additionally needs a selection, checked first by
        /// CanDoParameterIndependent before the media type is read.
        /// </summary>
        private bool CanDoChangeCutOption(CutOption? e)
        {
            lock (Locker)
                return CanDoParameterIndependent() && NavigatorViewModel.DocumentMedia.MediaDimension.MediaType.IsContinous;
        }

        private void DoChangeCutOption(CutOption? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var changeCutOption = new ChangeCutOption(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeCutOption);
            }
        }

        private void DoChangeOrientationLineByLine(Orientation? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var changeOrientationLineToLine = new ChangeOrientationLineByLine(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeOrientationLineToLine);
            }
        }

        private bool CanDoChangeOrientationLineByLine(Orientation? e)
        {
            lock (Locker)
                return CanDoParameterIndependent();
        }

        /// <summary>
        /// Unlike the orientation commands, the alignment and vertical-alignment commands report
        /// disabled for a null argument.
        /// </summary>
        private bool CanDoChangeVAlignmentLineByLine(VAlignment? e)
        {
            lock (Locker)
                return e != null && CanDoParameterIndependent();
        }

        private void DoChangeVAlignmentLineByLine(VAlignment? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var changeVAlignmentLineToLine = new ChangeVAlignmentLineByLine(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeVAlignmentLineToLine);
            }
        }
        private void DoChangeAlignmentLineByLine(Alignment? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var changeAlignmentLineToLine = new ChangeAlignmentLineByLine(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeAlignmentLineToLine);
            }
        }

        /// <summary>
        /// The new line number is not used; only the CanExecute state is refreshed.
        /// </summary>
        private void OnLinesNumberChanged(int lineNumber)
        {
            ManipulateLines.RaiseCanExecuteChanged();
        }

        private void OnLengthModeChanged(LengthMode? lengthMode)
        {
            ChangeAlignment.RaiseCanExecuteChanged();
            ChangeAlignmentLineByLine.RaiseCanExecuteChanged();
        }

        private bool CanDoManipulateLines(LinesOfTextActions? e)
        {
            lock (Locker)
                return CanDoParameterIndependent() && CanDoManipulateLinesLocked(e);
        }

        /// <summary>
        /// A null action counts as executable. Otherwise every selected marker must allow the
        /// action; a null controller list yields false. The line count of a marker is the number of
        /// its ITextBoxSettings components.
        /// </summary>
        private bool CanDoManipulateLinesLocked(LinesOfTextActions? e)
        {
            if (e == null)
                return true;

            var canDo = NavigatorViewModel.SelectedMarkerControllers?
                .All(mc =>
                {
                    // linesInMarker is null when a controller has no view model; the lifted
                    // comparisons below are then false, so that marker blocks the action.
                    var linesInMarker = mc.ViewModel?.GetComponentsSettings().OfType<ITextBoxSettings>().Count();
                    return IsMoreLinesPossibleAfterAction(e, linesInMarker)
                        || IsFewerLinesPossibleAfterAction(e, linesInMarker);
                });

            return canDo ?? false;
        }

        /// <summary>
        /// Growing is allowed below three text boxes for OneToTwoLines and AddLine, and
        /// TwoToThreeLines needs exactly two. Example: a marker with 3 text boxes and AddLine gives
        /// 3 &lt; 3 false and fails the exact check, so AddLine is disabled for it.
        /// </summary>
        private static bool IsMoreLinesPossibleAfterAction(LinesOfTextActions? action, int? linesInMarker)
        {
            if ((action == LinesOfTextActions.OneToTwoLines || action == LinesOfTextActions.AddLine) && linesInMarker < 3)
                return true;

            return linesInMarker == 2 && action == LinesOfTextActions.TwoToThreeLines;
        }

        /// <summary>
        /// Shrinking mirrors growing: TwoToOneLine and RemoveLine need more than one text box, and
        /// ThreeToTwoLines needs exactly three. Example: 1 text box with RemoveLine gives 1 &gt; 1
        /// false, so it is refused.
        /// </summary>
        private static bool IsFewerLinesPossibleAfterAction(LinesOfTextActions? action, int? linesInMarker)
        {
            if ((action == LinesOfTextActions.TwoToOneLine || action == LinesOfTextActions.RemoveLine) && linesInMarker > 1)
                return true;

            return linesInMarker == 3 && action == LinesOfTextActions.ThreeToTwoLines;
        }

        private void DoManipulateLines(LinesOfTextActions? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var action = _createChangeNumberOfLinesCommand.Invoke();
                action.Action = e.Value;
                action.SetNavigatorViewModel(NavigatorViewModel);

                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(action);
            }
        }

        /// <summary>
        /// Whole-marker alignment additionally requires CheckForLengthMode; the line-by-line
        /// variant below does not.
        /// </summary>
        private bool CanDoChangeAlignment(Alignment? e)
        {
            lock (Locker)
                return e != null && CanDoParameterIndependent() && CheckForLengthMode();
        }

        private bool CanDoChangeAlignmentLineByLine(Alignment? e)
        {
            lock (Locker)
                return e != null && CanDoParameterIndependent();
        }

        /// <summary>
        /// True when every frame setting of the selected markers has a non-zero width; markers
        /// without frame settings do not block it, since All over an empty sequence is true. Null
        /// controllers give false. Example: widths 40 and 0 make it false, so ChangeAlignment is
        /// disabled.
        /// </summary>
        private bool CheckForLengthMode()
        {
            return NavigatorViewModel.SelectedMarkerControllers?
                .Select(mc => mc?.ViewModel)
                .Where(vm => vm != null)
                .SelectMany(vm => vm.GetComponentsSettings())
                .OfType<IFrameSettings>()
                .All(frameSettings => frameSettings.Width != decimal.Zero) ?? false;
        }   

        private void DoChangeAlignment(Alignment? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var changeAlignment = new ChangeAlignment(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeAlignment);
            }
        }

        private void DoChangeOrientation(Orientation? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var changeOrientation = new ChangeOrientation(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeOrientation);
            }
        }

        private bool CanDoChangeOrientation(Orientation? e)
        {
            lock (Locker)
                return CanDoParameterIndependent();
        }

        private bool CanDoChangeFrameType(FrameType? e)
        {
            lock (Locker)
                return CanDoParameterIndependent();
        }

        private void DoChangeFrameType(FrameType? e)
        {
            lock (Locker)
            {
                if (e == null || ReloadMode)
                    return;

                var changeFrameType = new ChangeFrameType(NavigatorViewModel, e.Value, this, EventAggregator);
                EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(changeFrameType);
            }
        }

        /// <summary>
        /// Shared selection gate: false when the view model or controller list is null or the list
        /// is empty.
        /// </summary>
        private bool CanDoParameterIndependent() => NavigatorViewModel?.SelectedMarkerControllers?.Count > 0;

        /// <summary>
        /// The cut-for-all command is re-queried every time because it depends on the media and not
        /// on the selection. The remaining commands are re-queried only if the selection gate
        /// changed. Example: previous selection non-empty and new one non-empty means both are
        /// true, and the method returns early.
        /// </summary>
        protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
        {
            ChangeCutForAllMarkersCommand.RaiseCanExecuteChanged();

            if (isPreviousSelected == CanDoParameterIndependent())
            {
                return;
            }

            ForceRaisingCommandsCanExecuteChanged();
        }

        /// <summary>
        /// Only the per-line commands; FocusedGridComponent uses this because focus changes do not
        /// alter the whole-marker commands' state.
        /// </summary>
        private void RaiseCommandsForLineByLine()
        {
            ChangeOrientationLineByLine.RaiseCanExecuteChanged();
            ChangeAlignmentLineByLine.RaiseCanExecuteChanged();
            ChangeVAlignmentLineByLine.RaiseCanExecuteChanged();
        }
        private void ForceRaisingCommandsCanExecuteChanged()
        {
            RaiseCommandsForLineByLine();

            ChangeOrientation.RaiseCanExecuteChanged();
            ChangeFrameType.RaiseCanExecuteChanged();
            ChangeCutOption.RaiseCanExecuteChanged();
            ChangeAlignment.RaiseCanExecuteChanged();
            ManipulateLines.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Collects all component settings of the selected markers, with a view model lacking
        /// settings contributing an empty list. For each grid property it publishes the shared
        /// value, or null when the markers differ. Example: two grid settings with alignments Left
        /// and Right publish a null Alignment. Commands are then re-queried.
        /// </summary>
        protected override void SelectedMarkerChanged()
        {
            var selectedComponentSettings = NavigatorViewModel.SelectedMarkerControllers
                ?.Select(controller => controller.ViewModel)
                .SelectMany(viewModel => viewModel?.GetComponentsSettings() ?? new List<IComponentSettings>())
                .ToList();
               

            var markerSettingsCollection = selectedComponentSettings?
                .OfType<IGridComponentSettings>()
                .ToList();


            // With no grid settings in the selection nothing is published for alignment or
            // orientation, and earlier published values stay in place.
            if (markerSettingsCollection?.Count > 0)
            {
                var firstSettings = markerSettingsCollection.First();

                PublishNewSettingsValue(markerSettingsCollection.All(settings => settings.Alignment == firstSettings.Alignment) ? firstSettings.Alignment : (Alignment?)null);
                PublishNewSettingsValue(markerSettingsCollection.All(settings => settings.VAlignment == firstSettings.VAlignment) ? firstSettings.VAlignment : (VAlignment?)null);
                PublishNewSettingsValue(markerSettingsCollection.All(settings => settings.Orientation == firstSettings.Orientation) ? firstSettings.Orientation : (Orientation?)null);
            }

            // Frame-based values are published regardless of whether grid settings were found.
            PublishObservableMarkerSettings();
            ForceRaisingCommandsCanExecuteChanged();
        }

        /// <summary>
        /// Rebuilds the settings list for the frame settings and publishes FrameType and CutOption
        /// with the same rule: the shared value or null on a mismatch.
        /// </summary>
        private void PublishObservableMarkerSettings()
        {
            var selectedComponentSettings = NavigatorViewModel.SelectedMarkerControllers
                ?.Select(controller => controller.ViewModel)
                .SelectMany(viewModel => viewModel?.GetComponentsSettings() ?? new List<IComponentSettings>())
                .ToList();
               

            var markerSettingsCollection = selectedComponentSettings?
                .OfType<IFrameSettings>()
                .ToList();

            if (markerSettingsCollection?.Count > 0)
            {
                var firstSettings = markerSettingsCollection.First();

                PublishNewSettingsValue(markerSettingsCollection.All(settings => settings.FrameType == firstSettings.FrameType) ? firstSettings.FrameType : (FrameType?)null);
                PublishNewSettingsValue(markerSettingsCollection.All(settings => settings.CutOption == firstSettings.CutOption) ? firstSettings.CutOption : (CutOption?)null);
            }
        }

        public StructDelegateCommand<FrameType> ChangeFrameType { get; }
        /// <summary>
        /// Bound to DoChangeCutForAllMarkersCommand, which publishes a ChangeCutOptionForAllMarkers
        /// command rather than a per-selection change.
        /// </summary>
        public StructDelegateCommand<CutOption> ChangeCutForAllMarkersCommand { get; }

        public StructDelegateCommand<Orientation> ChangeOrientation { get; }

        public StructDelegateCommand<Alignment> ChangeAlignment { get; }

        /// <summary>
        /// Its argument selects which LinesOfTextActions the published ChangeNumberOfLines command
        /// performs.
        /// </summary>
        public StructDelegateCommand<LinesOfTextActions> ManipulateLines { get; }

        public StructDelegateCommand<Alignment> ChangeAlignmentLineByLine { get; }

        public StructDelegateCommand<VAlignment> ChangeVAlignmentLineByLine { get; }

        public StructDelegateCommand<Orientation> ChangeOrientationLineByLine { get; }

        public StructDelegateCommand<CutOption> ChangeCutOption { get; }

        /// <summary>
        /// Publishes the focused component's own values instead of the selection's shared values,
        /// so the per-line commands reflect that component. Components whose settings are not
        /// IGridComponentSettings are ignored.
        /// </summary>
        protected override void FocusedGridComponent(IGridComponentViewModel component)
        {
            var settings = component.Settings as IGridComponentSettings;

            if (settings == null)
            {
                return;
            }

            PublishNewSettingsValue(settings.Alignment);
            PublishNewSettingsValue(settings.VAlignment);
            PublishNewSettingsValue(settings.VAlignment);
            PublishNewSettingsValue(settings.Orientation);

            RaiseCommandsForLineByLine();
        }

        /// <summary>
        /// Text boxes are handled like any other grid component.
        /// </summary>
        protected override void FocusedTextBox(ITextBoxComponentViewModel component) => FocusedGridComponent(component);
    }
}
