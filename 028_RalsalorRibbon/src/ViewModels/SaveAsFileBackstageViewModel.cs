using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels.FileBrowser;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Save as page of the backstage: the browsers to pick a place (folders, cloud, system dialog)
    /// and the document's save as command. The selected browser is the active one and is refreshed
    /// when selected and when the page loads.
    /// </summary>
    public class SaveAsFileBackstageViewModel : BindableBase, ISaveAsFileBackstageViewModel
    {
        private bool _isBusy;
        private IFileBrowserViewModel _selectedFileBrowser;

        public SaveAsFileBackstageViewModel(ISaveFileBrowserViewModel[] fileBrowsers, ISaveDocumentService saveDocumentService)
        {
            FileBrowsers = new ObservableCollection<IFileBrowserViewModel>(fileBrowsers);
            SaveAsCommand = saveDocumentService.SaveAsCommand;
        }

        public byte Priority => BackstageItemsPriority.ItemSaveAs;
        public bool CloseOnClick => false;
        public DelegateCommand Command => null;
        public string Header => Resources.SaveAs;
        public bool IsSelectable => true;
        public bool IsGroupSeparator => false;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public ObservableCollection<IFileBrowserViewModel> FileBrowsers { get; }

        public DelegateCommand<string> SaveAsCommand { get; }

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
        /// The first browser with a list is selected on the first load; later loads refresh the
        /// selected one.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (SelectedFileBrowser == null)
            {
                SelectedFileBrowser = FileBrowsers.FirstOrDefault(b => b.IsSelectable);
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
