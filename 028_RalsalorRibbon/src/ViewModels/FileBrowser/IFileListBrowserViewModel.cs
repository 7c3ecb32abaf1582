/*
 * File browser that lists items of type T in an observable collection. It adds a collection view,
 * filter text and a sort command that takes a string key.
 */
using System.ComponentModel;
using Ralsalor.Core;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    public interface IFileListBrowserViewModel<T> : IFileBrowserViewModel
    {
        string FilterText { get; set; }

        RapidRangeObservableCollection<T> FilesCollection { get; }

        ICollectionView FilesCollectionView { get; }

        DelegateCommand<string> SortByCommand { get; }
    }
}
