/*
 * A radio item with a group name and a fixed argument. It has no command of its own; it borrows
 * its container's ComboCommand after SetContainer is called, so RadioCommand is null until then.
 * IsChecked notifies only when it changes.
 */
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Core.ViewModels
{
    public class RibbonRadioItemViewModel<T> : RibbonButtonViewModel, IRibbonRadioItemViewModel<T>
    {
        #region fields

        private IRibbonGroupViewModel<T> _container;
        private bool _isChecked;

        #endregion fields

        #region constructors

        public RibbonRadioItemViewModel(string text, T paramater, string groupName, ButtonSize size, string image) : base(text, size, image)
        {
            GroupName = groupName;
            CommandParameter = paramater;
        }

        #endregion constructors

        public string GroupName { get; }
        public T CommandParameter { get; }

        public void SetContainer(IRibbonGroupViewModel<T> container)
        {
            _container = container;
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    RaisePropertyChanged(nameof(IsChecked));
                }
            }
        }

        /// <summary>
        /// Read afresh on each access. SetContainer raises no notification, so a binding read
        /// earlier will not see the new command.
        /// </summary>
        public Prism.Commands.DelegateCommand<T> RadioCommand => _container?.ComboCommand;
    }
}
