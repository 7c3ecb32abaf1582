/*
 * File browser rooted at Root that lists crawler nodes in an observable collection. It offers
 * directory-up, browse-directory and GotToHomeFolderCommand commands.
 */
using Ralsalor.Core;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface IFileCrawlerViewModel : IFileBrowserViewModel
    {
        string Root { get; set; }

        RapidRangeObservableCollection<ICrawlerNodeViewModel> NodesCollection { get; }

        DelegateCommand DirectoryUpCommand { get; }
        DelegateCommand BrowseDirectoryCommand { get; }
        DelegateCommand GotToHomeFolderCommand { get; }
    }
}
