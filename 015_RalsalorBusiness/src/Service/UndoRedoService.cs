using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Service
{
    /// <summary>
    /// Keeps the undo and redo history of the trackable commands of the opened document.
    /// RunUndoRedoCommandEvent executes a command and records it; PushUndoRedoCommandEvent records
    /// a command whose change has already happened. A new command empties the redo history, and
    /// selecting another document empties both.
    /// </summary>
    public class UndoRedoService : IUndoRedoService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Stack<ITrackableCommand> _undoStack = new Stack<ITrackableCommand>();
        private readonly Stack<ITrackableCommand> _redoStack = new Stack<ITrackableCommand>();

        public UndoRedoService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            UndoCommand = new DelegateCommand(Undo, () => _undoStack.Count > 0);
            RedoCommand = new DelegateCommand(Redo, () => _redoStack.Count > 0);

            eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Subscribe(Run, true);
            eventAggregator.GetEvent<PushUndoRedoCommandEvent>().Subscribe(Push, true);
            eventAggregator.GetEvent<SelectedMarkingDocumentEvent>().Subscribe(Clear, true);
        }

        public DelegateCommand UndoCommand { get; }

        public DelegateCommand RedoCommand { get; }

        /// <summary>
        /// The type names of the undo history, the most recent first.
        /// </summary>
        public string GetUndoHistoryStackNames()
        {
            return string.Join(", ", _undoStack.Select(command => command.GetType().Name));
        }

        private void Run(ITrackableCommand command)
        {
            command.Execute();
            Push(command);
        }

        private void Push(ITrackableCommand command)
        {
            _undoStack.Push(command);
            _redoStack.Clear();
            RaiseCanExecuteChanged();
        }

        private void Undo()
        {
            var command = _undoStack.Pop();
            command.Undo();
            _redoStack.Push(command);
            RaiseCanExecuteChanged();
            _eventAggregator.GetEvent<ExecutedUndoCommandEvent>().Publish(command);
        }

        private void Redo()
        {
            var command = _redoStack.Pop();
            command.Execute();
            _undoStack.Push(command);
            RaiseCanExecuteChanged();
            _eventAggregator.GetEvent<ExecutedUndoCommandEvent>().Publish(command);
        }

        private void Clear(IMarkingDocument document)
        {
            _undoStack.Clear();
            _redoStack.Clear();
            RaiseCanExecuteChanged();
        }

        private void RaiseCanExecuteChanged()
        {
            UndoCommand.RaiseCanExecuteChanged();
            RedoCommand.RaiseCanExecuteChanged();
        }
    }
}
