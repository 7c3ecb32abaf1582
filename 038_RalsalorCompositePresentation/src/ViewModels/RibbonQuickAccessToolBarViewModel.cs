/*
 * Copies the three commands from the services once when constructed, so the toolbar binds to the
 * same DelegateCommand instances the services expose and follows their CanExecute state.
 */
using Prism.Commands;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.CompositePresentation
{
    /// <summary>
    /// The quick access toolbar runs the program's undo, redo and save commands.
    /// </summary>
    public class RibbonQuickAccessToolBarViewModel : IRibbonQuickAccessToolBarViewModel
    {
        public RibbonQuickAccessToolBarViewModel(IUndoRedoService undoRedoService, ISaveDocumentService saveDocumentService)
        {
            Undo = undoRedoService.UndoCommand;
            Redo = undoRedoService.RedoCommand;
            Save = saveDocumentService.SaveCommand;
        }

        public DelegateCommand Undo { get; }

        public DelegateCommand Redo { get; }

        public DelegateCommand Save { get; }
    }
}
