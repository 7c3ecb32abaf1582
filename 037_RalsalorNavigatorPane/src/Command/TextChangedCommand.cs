/*
 * Records text edits to one or more editable grid components and replays or reverts them as a
 * trackable command. One of the Initialize overloads must run first. Each of them stores the
 * change sets and the two caret positions, and snapshots the currently selected marker
 * controllers. Execute applies each change set in list order. It then puts the caret at
 * CurrentCaretPosition in the last set's component, restores the snapshotted selection, publishes
 * validation and focus events, and calls MarkerLengthChanged. Undo does the same with each set's
 * changes reverted back to front and the caret at PreviousCaretPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Business.Command;
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Controller;
using Ralsalor.Business.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Business.Service.TextManipulation;

namespace Ralsalor.NavigatorPane.Command
{
    public class TextChangedCommand : ITextChangedCommand, ITrackableCommand
    {
        #region FIELDS

        /// <summary>
        /// Each entry pairs a list of text changes with the component they apply to. Execute and
        /// Undo call Last() on this list, so it must hold at least one entry.
        /// </summary>
        private IList<TextChangeData> _changesData;

        private ISelectableMarkersList _selectableMarkersList;

        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Selection captured at Initialize. Both Execute and Undo restore it, so redo and undo
        /// return the marker selection to how it was before the edit.
        /// </summary>
        private List<IMarkerController> _selectedMarkerControllersBybeforeCahges;

        private readonly IAbsolutePositionTextModelSelector _absolutePositionTextModelSelector;

        /// <summary>
        /// Caret position restored by Undo.
        /// </summary>
        private int _previousCaretPosition;

        /// <summary>
        /// Caret position set by Execute.
        /// </summary>
        private int _currentCaretPosition;

        #endregion FIELDS

        #region CONSTRUCTORS

        public TextChangedCommand(IEventAggregator eventAggregator, IAbsolutePositionTextModelSelector absolutePositionTextModelSelector)
        {
            _eventAggregator = eventAggregator;
            _absolutePositionTextModelSelector = absolutePositionTextModelSelector;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        /// <summary>
        /// Wraps a single component's changes as the one and only change set. The incoming
        /// collection is copied with ToList, so the command keeps its own list.
        /// </summary>
        public void Initialize(ICollection<TextChangedArg> changes, IEditableGridComponentViewModel editableComponentViewModel, ISelectableMarkersList selectableMarkersList, int previousCaretPosition, int currentCaretPosition)
        {
            _changesData = new List<TextChangeData>{new TextChangeData(changes.ToList(), editableComponentViewModel)};
            _selectableMarkersList = selectableMarkersList;
            // A null list, or a null SelectedMarkerControllers, yields an empty snapshot instead
            // of an exception here.
            _selectedMarkerControllersBybeforeCahges = _selectableMarkersList?.SelectedMarkerControllers?.ToList() ?? new List<IMarkerController>();
            PreviousCaretPosition = previousCaretPosition;
            CurrentCaretPosition = currentCaretPosition;
        }

        public int PreviousCaretPosition
        {
            get { return _previousCaretPosition; }
            private set { _previousCaretPosition = value; }
        }

        public int CurrentCaretPosition
        {
            get { return _currentCaretPosition; }
            private set { _currentCaretPosition = value; }
        }

        /// <summary>
        /// Takes an already built list of change sets as is, without copying it.
        /// </summary>
        public void Initialize(IList<TextChangeData> changesData, ISelectableMarkersList selectableMarkersList, int previousCaretPosition, int currentCaretPosition)
        {
            _changesData = changesData;
            _selectableMarkersList = selectableMarkersList;
            _selectedMarkerControllersBybeforeCahges =
                _selectableMarkersList?.SelectedMarkerControllers?.ToList() ?? new List<IMarkerController>();
            PreviousCaretPosition = previousCaretPosition;
            CurrentCaretPosition = currentCaretPosition;
        }

        public void Execute()
        {
            foreach (var changeData in _changesData)
            {
                ApplyChange(changeData.EditableComponentViewModel, changeData.Changes);
            }

            // Only the last change set's component gets the caret, the selection and the focus.
            var viewModel = _changesData.Last().EditableComponentViewModel;
            // A zero-length selection at the caret position, so no text remains highlighted.
            viewModel.Selection = new Selection(CurrentCaretPosition, 0);
            viewModel.CaretIndex = CurrentCaretPosition;
            viewModel.IsFocused = true;
            _selectableMarkersList.SelectedMarkerControllers.ReplaceRange(_selectedMarkerControllersBybeforeCahges);
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
            _eventAggregator.GetEvent<FocusChangedEvent>().Publish(viewModel);
            _selectableMarkersList.MarkerLengthChanged();
        }

        /// <summary>
        /// Sorts each change by its nulls: a null Text removes an inline, a null PrevText inserts
        /// one, and otherwise the inline's text is replaced. NoReportHistory is raised while the
        /// inlines are edited and lowered before Refresh.
        /// </summary>
        private void ApplyChange(IEditableGridComponentViewModel editableComponentViewModel, ICollection<TextChangedArg> changes)
        {
            editableComponentViewModel.NoReportHistory = true;
            foreach (var change in changes)
            {
                if (change.Text == null)
                {
                    // The inline is looked up one position past the change offset. For example,
                    // Offset 4 asks the selector for the inline at absolute position 5.
                    var modelForModification =
                        _absolutePositionTextModelSelector.GetInlineContentFor(
                            editableComponentViewModel.Model.InlineContent, change.Offset+1);
                    editableComponentViewModel.RemoveInline(modelForModification);
                }
                else if (change.PrevText == null)
                {
                    editableComponentViewModel.AddInlineOnPosition(change.Offset, change.BaselineAlignment, change.Text);
                }
                else
                {
                    var modelForModification =
                        _absolutePositionTextModelSelector.GetInlineContentFor(
                            editableComponentViewModel.Model.InlineContent, change.Offset+1);
                    modelForModification.TextValue = change.Text;
                }
            }

            editableComponentViewModel.NoReportHistory = false;
            editableComponentViewModel.MarkerViewModel.Refresh(false);
        }

        /// <summary>
        /// Change sets are reverted in the same list order Execute used. Only the changes inside
        /// each set are walked in reverse.
        /// </summary>
        public void Undo()
        {
            foreach (var changeData in _changesData)
            {
                ApplyRevertChange(changeData.EditableComponentViewModel, changeData.Changes);
            }

            TextChangeData lastChangeData = _changesData.Last();
            lastChangeData.EditableComponentViewModel.Selection = new Selection(PreviousCaretPosition, 0);
            lastChangeData.EditableComponentViewModel.CaretIndex = PreviousCaretPosition;
            lastChangeData.EditableComponentViewModel.IsFocused = true;
            _selectableMarkersList.SelectedMarkerControllers.ReplaceRange(_selectedMarkerControllersBybeforeCahges);
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
            _eventAggregator.GetEvent<FocusChangedEvent>().Publish(lastChangeData.EditableComponentViewModel);
            _selectableMarkersList.MarkerLengthChanged();
        }

        private void ApplyRevertChange(
            IEditableGridComponentViewModel editableComponentViewModel, IList<TextChangedArg> changes)
        {
            editableComponentViewModel.NoReportHistory = true;
            // Reversing undoes later changes first, so each earlier change's offset again matches
            // the text it was recorded against. ToList takes a snapshot of that order.
            foreach (var change in changes.Reverse().ToList())
            {
                // A removal is undone by re-inserting the previous text at the original offset.
                if (change.Text == null)
                {
                    editableComponentViewModel.AddInlineOnPosition(change.Offset, change.BaselineAlignment, change.PrevText);
                }
                else
                    if (string.Empty.Equals(change.Text) && change.Offset == editableComponentViewModel.ModelInlineContent.Last().AbsoluteEndPosition)
                {
                    editableComponentViewModel.AddInlineOnPosition(change.Offset, change.BaselineAlignment, change.PrevText);
                }
                else if (change.PrevText == null)
                {
                    // An insertion is undone by removing the inline found two positions past its
                    // offset. For example, an insertion at Offset 4 looks up position 6, where
                    // Execute's lookups use Offset+1.
                    var modelForModification =
                        _absolutePositionTextModelSelector.GetInlineContentFor(
                            editableComponentViewModel.Model.InlineContent, change.Offset+2);
                    editableComponentViewModel.RemoveInline(modelForModification);
                }
                else
                {
                    // A replacement is undone by writing PrevText back into the inline at
                    // Offset+1.
                    var modelForModification = _absolutePositionTextModelSelector.GetInlineContentFor(editableComponentViewModel.Model.InlineContent, change.Offset+1);
                        modelForModification.TextValue = change.PrevText;
                }
            }

            editableComponentViewModel.NoReportHistory = false;
            editableComponentViewModel.MarkerViewModel.Refresh(false);
        }

        #endregion METHODS
    }
}
