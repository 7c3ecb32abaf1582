/*
 * Checks the undo/redo service only through its events. RunUndoRedoCommandEvent executes and
 * records a command, while PushUndoRedoCommandEvent records a command the caller has already
 * applied. Undo and redo then move commands between the two stacks, a new command clears the redo
 * stack, and SelectedMarkingDocumentEvent clears the history. Append adds or removes one string,
 * so the list shows each step.
 */
using System.Collections.Generic;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Xunit;

namespace Ralsalor.Tests.P015
{
    public class UndoRedoServiceTests
    {
        private sealed class Append : ITrackableCommand
        {
            private readonly List<string> _text;
            private readonly string _part;
            public Append(List<string> text, string part) { _text = text; _part = part; }
            public void Execute() => _text.Add(_part);
            /// <summary>
            /// List.Remove drops only the first equal entry, so each undo removes one occurrence.
            /// </summary>
            public void Undo() => _text.Remove(_part);
        }

        [Fact]
        public void Commands_AreUndoneAndRedone_ANewCommandDropsTheRedo_AndAnotherDocumentDropsTheHistory()
        {
            var events = new EventAggregator();
            var service = new UndoRedoService(events);
            var text = new List<string>();
            var undone = new List<ITrackableCommand>();
            events.GetEvent<ExecutedUndoCommandEvent>().Subscribe(undone.Add);

            events.GetEvent<RunUndoRedoCommandEvent>().Publish(new Append(text, "a"));
            // The caller adds "b" itself because Push records a command without executing it; the
            // empty list after two undos confirms this.
            text.Add("b");
            events.GetEvent<PushUndoRedoCommandEvent>().Publish(new Append(text, "b"));
            Assert.Equal("Append, Append", service.GetUndoHistoryStackNames());

            service.UndoCommand.Execute();
            service.UndoCommand.Execute();
            Assert.Empty(text);
            Assert.False(service.UndoCommand.CanExecute());
            service.RedoCommand.Execute();
            Assert.Equal(new[] { "a" }, text);
            // The two undos and the one redo each published ExecutedUndoCommandEvent, which gives
            // 3.
            Assert.Equal(3, undone.Count);

            events.GetEvent<RunUndoRedoCommandEvent>().Publish(new Append(text, "c"));
            Assert.False(service.RedoCommand.CanExecute());

            events.GetEvent<SelectedMarkingDocumentEvent>().Publish(null);
            Assert.False(service.UndoCommand.CanExecute());
        }
    }
}
