using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels.FileBrowser;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Open page of the backstage: the browsers with a list (recent files, folders, cloud, shared)
    /// and, apart, the entries that only open the system dialog. The selected browser is the active
    /// one and is refreshed when selected and when the page loads.
    /// </summary>
    public class OpenFileBackstageViewModel : BindableBase, IOpenFileBackstageViewModel
    {
        private bool _isBusy;
        private IFileBrowserViewModel _selectedFileBrowser;

        public OpenFileBackstageViewModel(IOpenFileBrowserViewModel[] fileBrowsers)
        {
            FileBrowsers = new ObservableCollection<IFileBrowserViewModel>(fileBrowsers.Where(e => e.IsSelectable));
            AdvancedFileBrowsers = new ObservableCollection<IFileBrowserViewModel>(fileBrowsers.Where(e => !e.IsSelectable));
        }

        public byte Priority => BackstageItemsPriority.ItemOpen;
        public bool CloseOnClick => false;
        public DelegateCommand Command => null;
        public string Header => Resources.Open;
        public bool IsSelectable => true;
        public bool IsGroupSeparator => false;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public ObservableCollection<IFileBrowserViewModel> FileBrowsers { get; }

        public ObservableCollection<IFileBrowserViewModel> AdvancedFileBrowsers { get; }

        public IFileBrowserViewModel SelectedFileBrowser
        {
            get => _selectedFileBrowser;
            set
            {
                var previous = _selectedFileBrowser;
                if (!SetProperty(ref _selectedFileBrowser, value))
                {
                    return;
                }

                if (previous != null)
                {
                    previous.IsActive = false;
                }

                RefreshSelectedAsync().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// The first browser is selected on the first load; later loads refresh the selected one.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (SelectedFileBrowser == null)
            {
                SelectedFileBrowser = FileBrowsers.FirstOrDefault();
                return;
            }

            RefreshSelectedAsync().ConfigureAwait(true);
        }

        private async Task RefreshSelectedAsync()
        {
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
                IsBusy = false;
            }
        }
    }
}
