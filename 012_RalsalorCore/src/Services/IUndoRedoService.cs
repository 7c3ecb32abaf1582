/*
 * Exposes undo and redo commands, plus the names on the undo history stack joined into one string.
 */
using Ralsalor.Core.Views;
using Prism.Commands;

namespace Ralsalor.Core.Services
{
    public interface IUndoRedoService
    {
        string GetUndoHistoryStackNames();

        DelegateCommand UndoCommand { get; }

        DelegateCommand RedoCommand { get; }
    }
}
