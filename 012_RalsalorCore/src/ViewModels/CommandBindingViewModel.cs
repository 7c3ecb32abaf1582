/*
 * Immutable pairing of a command with the key and modifier keys meant to trigger it, all set once
 * in the constructor.
 */
using System.Windows.Input;
using Prism.Commands;

namespace Ralsalor.Core.ViewModels
{
    public class CommandBindingViewModel : ICommandBindingViewModel
    {
        public CommandBindingViewModel(DelegateCommand command, Key key, ModifierKeys modifiers)
        {
            Command = command;
            Key = key;
            Modifiers = modifiers;
        }

        public DelegateCommand Command { get; }
        public Key Key { get; }
        public ModifierKeys Modifiers { get; }
    }
}
