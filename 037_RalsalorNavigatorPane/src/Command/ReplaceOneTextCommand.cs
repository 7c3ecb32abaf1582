/*
 * Replaces the text of one editable grid component as a command with Execute and Undo, and
 * supplies the static GetText and SetText helpers that the batch command also uses. The
 * constructor copies the current marker selection into _referenceList. Execute records the old
 * text into Before, focuses the component, writes the new text, puts the caret at its end and
 * reapplies the saved selection. Undo does the same with Before. Undo relies on Execute having run
 * first; otherwise Before is still empty.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command
{
    public class ReplaceOneTextCommand : ITrackableCommand
    {
        private readonly IEditableGridComponentViewModel _editableComponentViewModel;
        private readonly ISelectableMarkersList _selectableMarkersList;
        private readonly List<IMarkerController> _referenceList;
        private readonly IEventAggregator _eventAggregator;
        private readonly string _after;

        private string Before { get; set; } = string.Empty;

        public string After => _after;

        public ReplaceOneTextCommand(IEditableGridComponentViewModel editableComponentViewModel, ISelectableMarkersList selectableMarkersList, string after, IEventAggregator eventAggregator)
        {
            _after = after;
            _editableComponentViewModel = editableComponentViewModel;
            _selectableMarkersList = selectableMarkersList;
            // A null list or a null selection gives an empty list, so the later ReplaceRange calls
            // get an empty list rather than null.
            _referenceList = _selectableMarkersList?.SelectedMarkerControllers?.ToList() ?? new List<IMarkerController>();
            _eventAggregator = eventAggregator;
        }

        public void Execute()
        {
            _editableComponentViewModel.NoReportHistory = true;
            // Read on every Execute, so running Execute again after Undo records the text again. A
            // component without a model gives null, which becomes empty so that Before.Length in
            // Undo can be read.
            Before = GetText(_editableComponentViewModel) ?? string.Empty;
            _editableComponentViewModel.IsFocused = true;
            SetText(_editableComponentViewModel, After);
            // For example, an After of "abc" puts the caret at index 3.
            _editableComponentViewModel.CaretIndex = After.Length;
            _editableComponentViewModel.NoReportHistory = false;
            // Restores the selection taken in the constructor, whatever has been selected since.
            _selectableMarkersList.SelectedMarkerControllers.ReplaceRange(_referenceList);
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }

        public void Undo()
        {
            _editableComponentViewModel.NoReportHistory = true;
            _editableComponentViewModel.IsFocused = true;
            SetText(_editableComponentViewModel, Before);
            _editableComponentViewModel.CaretIndex = Before.Length;
            _editableComponentViewModel.NoReportHistory = false;
            _selectableMarkersList.SelectedMarkerControllers.ReplaceRange(_referenceList);
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }

        /// <summary>
        /// The text of the component is the joined text of its model.
        /// </summary>
        internal static string GetText(IEditableGridComponentViewModel component) => component.Model?.JoinedValue;

        /// <summary>
        /// Gives the component a model holding the plain text, under the id of its current model.
        /// </summary>
        internal static void SetText(IEditableGridComponentViewModel component, string text)
        {
            // Builds a new model on each call instead of editing the old one. The old model's Id
            // is kept, or Guid.Empty is used when there was no model.
            component.Model = new TextViewModel(text) { Id = component.Model?.Id ?? System.Guid.Empty };
        }
    }
}
