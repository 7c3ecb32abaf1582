/*
 * A ribbon drop-down button holding the content object for its drop-down and an optional typed
 * command. On the first open, the command is asked to re-evaluate CanExecute, and later opens do
 * nothing.
 */
using System.Windows;
using Prism.Commands;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonDropDownButtonViewModel<T, TParameter> : RibbonButtonViewModel where T:class
    {
        public RibbonDropDownButtonViewModel(string text, ButtonSize size, string image, DelegateCommand<TParameter> command, T dropDownBox) : this(text, size, image, dropDownBox)
        {
            DropDownCommand = command;
        }

        private bool _firstOpen = true;
        public RibbonDropDownButtonViewModel(string text, ButtonSize size, string image, T dropDownBox) : base(text, size, image)
        {
            DropDownBox = dropDownBox;
        }

        public DelegateCommand<TParameter> DropDownCommand { get; }

        public T DropDownBox { get;}

        /// <summary>
        /// Has the shape of a routed event handler. _firstOpen limits the CanExecute refresh to
        /// once per instance, and a null command is skipped.
        /// </summary>
        public void RadRibbonDropDownButtonDropDownOpened(object sender, RoutedEventArgs e)
        {
            if (!_firstOpen)
                return;

            DropDownCommand?.RaiseCanExecuteChanged();
            _firstOpen = false;
        }
    }
}
