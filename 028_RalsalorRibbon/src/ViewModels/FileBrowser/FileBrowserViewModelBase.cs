/*
 * Base for the file browser tabs: derived classes supply the display name and the refresh logic,
 * while this class holds the busy and active flags.
 */
using System.Threading.Tasks;
using Prism.Mvvm;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public abstract class FileBrowserViewModelBase : BindableBase, IFileBrowserViewModel
    {
        private bool _isBusy;
        private bool _isActive;

        public abstract Task RefreshAsync();


        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Skips the change notification when the value is unchanged.
                if (_isBusy == value) return;
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public abstract string Name { get; }
        public virtual bool IsSelectable => true;

        public bool IsActive
        {
            get { return _isActive; }
            // Unlike IsBusy, setting IsActive raises no change notification.
            set { _isActive = value; }
        }
    }
}
