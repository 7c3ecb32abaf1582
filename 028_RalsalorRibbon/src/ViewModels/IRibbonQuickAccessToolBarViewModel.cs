/*
 * Quick access toolbar commands for undo, redo and save.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IRibbonQuickAccessToolBarViewModel
    {
        DelegateCommand Undo { get; }
        DelegateCommand Redo { get; }
        DelegateCommand Save { get; }
    }
}
