using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels.FileBrowser;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// Open page of the backstage: the browsers with a list (recent files, folders, cloud, shared)
    /// and, apart, the entries that only open the system dialog.
    /// </summary>
    public class OpenFileBackstageViewModel : FileBrowserBackstageViewModelBase, IOpenFileBackstageViewModel
    {
        public OpenFileBackstageViewModel(IOpenFileBrowserViewModel[] fileBrowsers)
            : base(fileBrowsers.Where(e => e.IsSelectable))
        {
            AdvancedFileBrowsers = new ObservableCollection<IFileBrowserViewModel>(fileBrowsers.Where(e => !e.IsSelectable));
        }

        public override byte Priority => BackstageItemsPriority.ItemOpen;
        public override string Header => Resources.Open;

        public ObservableCollection<IFileBrowserViewModel> AdvancedFileBrowsers { get; }
    }
}
