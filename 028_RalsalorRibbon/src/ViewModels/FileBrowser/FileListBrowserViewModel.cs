/*
 * Keeps file items in a collection behind its WPF default collection view, filters that view by a
 * case-insensitive match on the file name, and sorts it by a property passed to a command. Setting
 * FilterText refreshes the view so that NameFilter runs again for each item. The sort command
 * keeps only one sort description, and choosing the same property again flips its direction.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Prism.Commands;
using Ralsalor.Core;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// ViewModel for file list browser with name filter and file sorting.
    /// </summary>
    public abstract class FileListBrowserViewModel<T> : FileBrowserViewModelBase, IFileListBrowserViewModel<T>
    {
        private string _filterText;
        private readonly RapidRangeObservableCollection<T> _filesCollection;
        private readonly ICollectionView _defaultView;
        private readonly DelegateCommand<string> _sortByCommand;

        public string FilterText
        {
            get => _filterText;
            // The refresh callback runs only when SetProperty stores a new value, and it makes the
            // view apply NameFilter again to every item.
            set => SetProperty(ref _filterText, value, () => _defaultView.Refresh());
        }

        public RapidRangeObservableCollection<T> FilesCollection => _filesCollection;

        public ICollectionView FilesCollectionView => _defaultView;

        public DelegateCommand<string> SortByCommand => _sortByCommand;

        protected FileListBrowserViewModel()
        {
            _filesCollection = new RapidRangeObservableCollection<T>();
            // GetDefaultView returns the same view for the same collection, so any binding to
            // FilesCollection sees this filter and sort as well.
            _defaultView = CollectionViewSource.GetDefaultView(FilesCollection);
            FilesCollectionView.Filter = NameFilter;
            _sortByCommand = new DelegateCommand<string>(OnSortBy);
        }

        protected bool NameFilter(object @object)
        {
            var buffer = @object as IFileViewModel;
            // Items that are not IFileViewModel are always hidden.
            if (buffer == null)
            {
                return false;
            }

            // A filter made only of spaces trims to empty, so every file item is shown.
            var text = FilterText?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            // A null FileName gives null, and null >= 0 is false, so such items are hidden while a
            // filter is set.
            return buffer.FileName?.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        private void OnSortBy(string propertyName)
        {
            var direction = ListSortDirection.Ascending;

            // SortDescription is a struct, so when nothing matches, FirstOrDefault returns a
            // default value whose PropertyName is null.
            var buffer = FilesCollectionView.SortDescriptions.FirstOrDefault(e => e.PropertyName == propertyName);

            if (buffer.PropertyName == null)
            {
                // Choosing a new property drops the previous sort and starts with ascending order.
                FilesCollectionView.SortDescriptions.Clear();
                FilesCollectionView.SortDescriptions.Add(new SortDescription(propertyName, direction));
                FilesCollectionView.Refresh();
                RaisePropertyChanged(nameof(FilesCollectionView));
                return;
            }

            // Ascending is 0 and Descending is 1, so (0+1)%2 gives 1 and (1+1)%2 gives 0, which
            // switches to the other direction.
            direction = (ListSortDirection)(((int)buffer.Direction + 1) % 2);
            FilesCollectionView.SortDescriptions.Clear();
            FilesCollectionView.SortDescriptions.Add(new SortDescription(propertyName, direction));
            FilesCollectionView.Refresh();
            RaisePropertyChanged(nameof(FilesCollectionView));
        }
    }
}
