/*
 * Backs a backstage page that holds several file browsers and keeps one of them active. Setting
 * SelectedFileBrowser deactivates the previous browser and starts RefreshSelectedAsync, which
 * marks the new one active and holds IsBusy true while it refreshes. OnLoaded either makes the
 * first selection or refreshes the current one. The fixed CloseOnClick, Command, IsSelectable and
 * IsGroupSeparator values make the page a selectable backstage entry with no command of its own.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.Ribbon.ViewModels.FileBrowser;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// A backstage page of file browsers (open, save as). The selected browser is the active one
    /// and is refreshed when selected and when the page loads.
    /// </summary>
    public abstract class FileBrowserBackstageViewModelBase : BindableBase
    {
        private bool _isBusy;
        private IFileBrowserViewModel _selectedFileBrowser;

        protected FileBrowserBackstageViewModelBase(IEnumerable<IFileBrowserViewModel> fileBrowsers)
        {
            // The browsers are copied in the given order, which is the order OnLoaded searches for
            // the first selectable one.
            FileBrowsers = new ObservableCollection<IFileBrowserViewModel>(fileBrowsers);
        }

        public abstract byte Priority { get; }
        public abstract string Header { get; }

        public bool CloseOnClick => false;
        public DelegateCommand Command => null;
        public bool IsSelectable => true;
        public bool IsGroupSeparator => false;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public ObservableCollection<IFileBrowserViewModel> FileBrowsers { get; }

        public IFileBrowserViewModel SelectedFileBrowser
        {
            get => _selectedFileBrowser;
            set
            {
                var previous = _selectedFileBrowser;
                // SetProperty returns false when the same browser is assigned again, so
                // reselecting it neither deactivates nor refreshes it.
                if (!SetProperty(ref _selectedFileBrowser, value))
                {
                    return;
                }

                if (previous != null)
                {
                    previous.IsActive = false;
                }

                // The refresh is not awaited, so the setter returns before the refresh ends.
                RefreshSelectedAsync().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// The first browser with a list is selected on the first load; later loads refresh the
        /// selected one.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (SelectedFileBrowser == null)
            {
                // Assigning the property already runs the refresh, so returning here avoids a
                // second one. If no browser is selectable, null is assigned, SetProperty reports
                // no change and nothing refreshes.
                SelectedFileBrowser = FileBrowsers.FirstOrDefault(b => b.IsSelectable);
                return;
            }

            RefreshSelectedAsync().ConfigureAwait(true);
        }

        private async Task RefreshSelectedAsync()
        {
            // The browser is read once so the same instance is marked active and refreshed, even
            // if the selection changes during the await.
            var browser = SelectedFileBrowser;
            if (browser == null)
            {
                return;
            }

            browser.IsActive = true;
            IsBusy = true;
            try
            {
                await browser.RefreshAsync();
            }
            finally
            {
                // This is in finally so IsBusy is cleared even when RefreshAsync throws.
                IsBusy = false;
            }
        }
    }
}
