/*
 * Turns a document-structure change into a text-changed command and records it for undo/redo. The
 * builder converts the event's changes and previous data into arguments, and if there are none,
 * nothing is recorded. The command gets the previous and current caret and is published on the
 * push event. After that, the PrevValue of every inline is cleared.
 */
using System;

using Norbeza.Core.Components.Models.Ralsalor.Abstract;

using Prism.Events;

using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.NavigatorPane.Service.TextManipulation;

namespace Ralsalor.Business.Service
{
    public class TextChangedService : ITextChangedService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ITextChangedArgumentsBuilder _textChangedArgumentsBuilder;
        private readonly Func<ITextChangedCommand> _createTextChangedCommand;

        public TextChangedService(IEventAggregator eventAggregator, ITextChangedArgumentsBuilder textChangedArgumentsBuilder, Func<ITextChangedCommand> createTextChangedCommand)
        {
            _eventAggregator = eventAggregator;
            _textChangedArgumentsBuilder = textChangedArgumentsBuilder;
            _createTextChangedCommand = createTextChangedCommand;
        }

        public void HandleTextChanges(ITextViewModel model, IMarkerViewModel markerViewModel, IEditableGridComponentViewModel componentViewModel, DocumentStructureChangedArgs e)
        {
            var arguments = _textChangedArgumentsBuilder.BuildFor(model, e.Changes, e.PreviousData);
            if (arguments.Count == 0)
            {
                return;
            }

            var startIndex = e.PreviousCaret;
            // A single argument that neither adds nor removes text moves the start one position
            // back, so a previous caret of 5 becomes 4.
            if (arguments.Count == 1 && arguments[0].AddedLength == 0 && arguments[0].RemovedLength == 0)
            {
                startIndex--;
            }

            var command = _createTextChangedCommand();
            command.Initialize(arguments, componentViewModel, markerViewModel.SelectableMarkersList, startIndex, e.CurrentCaret);

            _eventAggregator.GetEvent<PushUndoRedoCommandEvent>().Publish(command);

            // Clearing PrevValue resets the value that EnsureNewInlineCreation compares against,
            // so the next change is judged on its own.
            foreach (var inline in model.InlineContent)
            {
                inline.PrevValue = null;
            }
        }
    }
}
