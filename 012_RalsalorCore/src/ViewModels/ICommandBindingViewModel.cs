/*
 * Pairs a command with the key and modifier keys bound to it.
 */
using Prism.Commands;
using System.Windows.Input;

namespace Ralsalor.Core.ViewModels
{
    public interface ICommandBindingViewModel
    {
        DelegateCommand Command { get; }

        Key Key { get; }

        ModifierKeys Modifiers { get; }
    }
}
