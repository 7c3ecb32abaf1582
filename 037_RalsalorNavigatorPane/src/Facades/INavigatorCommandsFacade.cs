/*
 * Exposes the navigator's copy, paste, cut and remove-selection actions as read-only Prism
 * delegate commands.
 */
using Prism.Commands;

namespace Ralsalor.NavigatorPane.Facades
{
    public interface INavigatorCommandsFacade
    {
        DelegateCommand CopyCommand { get; }
        DelegateCommand PasteCommand { get; }
        DelegateCommand CutCommand { get; }
        DelegateCommand RemoveSelected { get; }
    }
}
