/*
 * Shared base for explorer tree nodes, holding filter visibility, enabled and editing state, and
 * an edit command that asks the subclass through CanEdit whether editing may start. Subclasses
 * supply the object to persist after a rename through ObjectForSave.
 */
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    public abstract class TreeNodeBase : BindableBase
    {
        /// <summary>
        /// Starts visible, so nodes show until a filter hides them.
        /// </summary>
        private Visibility _filterVisible = Visibility.Visible;
        private DelegateCommand _editCommand;
        private bool _isEnabled;
        private bool _isEditing;

        public Visibility FilterVisibility
        {
            get { return _filterVisible; }
            set
            {
                if (value == _filterVisible)
                    return;
                _filterVisible = value;
                RaisePropertyChanged(nameof(FilterVisibility));
            }
        }

        protected TreeNodeBase()
        {
            EditCommand = new DelegateCommand(EditMethod);
        }

        public DelegateCommand EditCommand
        {
            get { return _editCommand; }
            private set { _editCommand = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            // Raises no change notification; the subclasses set it in their constructors.
            protected set { _isEnabled = value; }
        }

        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                if (_isEditing == value)
                    return;
                _isEditing = value;
                RaisePropertyChanged(nameof(IsEditing));
            }
        }

        private void EditMethod()
        {
            // Reads CanEdit each time the command runs, so a node that cannot be edited is set to
            // not editing rather than ignoring the command.
            IsEditing = CanEdit;
        }

        public abstract object ObjectForSave();
        protected abstract bool CanEdit { get; }
    }
}
