// Stand-in for Microsoft.Xaml.Behaviors, written from its callers (parts 012, 037): Behavior<T>
// (shares the System.Windows.Interactivity implementation, so Interaction.Behaviors attaches it)
// and the Core namespace's ActionCommand.
using System;
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior<T> : System.Windows.Interactivity.Behavior<T> where T : DependencyObject
    {
    }
}

namespace Microsoft.Xaml.Behaviors.Core
{
    /// <summary>
    /// A command that always can execute and runs the given action.
    /// </summary>
    public sealed class ActionCommand : ICommand
    {
        private readonly Action<object> _action;

        public ActionCommand(Action action)
        {
            _action = _ => action();
        }

        public ActionCommand(Action<object> objectAction)
        {
            _action = objectAction;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }
    }
}
