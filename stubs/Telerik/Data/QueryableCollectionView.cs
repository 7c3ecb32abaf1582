// Stand-in for Telerik UI for WPF (Telerik.Windows.Data), written from the project's callers (parts
// 012 and 034): a view over a collection that sorts and filters it by descriptor collections.
// Nothing here touches WPF controls, so the view also runs where only the base libraries load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Telerik.Windows.Data
{
    public interface ISortDescriptor : INotifyPropertyChanged
    {
        ListSortDirection SortDirection { get; }

        /// <summary>
        /// The value the item is ordered by.
        /// </summary>
        object GetSortKey(object item);
    }

    public interface IFilterDescriptor : INotifyPropertyChanged
    {
        bool SatisfiesFilter(object dataItem);
    }

    /// <summary>
    /// Told when it leaves a descriptor collection by someone else's hand (Remove, Clear), so it
    /// can reset itself.
    /// </summary>
    internal interface IRemovedFromCollectionAware
    {
        void OnRemovedFromCollection();
    }

    /// <summary>
    /// An observable collection that also reports changes of its items' properties, and whose
    /// notifications can be held back and replaced by one reset.
    /// </summary>
    public class ObservableItemCollection<T> : ObservableCollection<T> where T : class, INotifyPropertyChanged
    {
        private int _suspendCount;
        private bool _changedWhileSuspended;

        public event EventHandler ItemChanged;

        public bool NotificationsSuspended => _suspendCount > 0;

        public void SuspendNotifications()
        {
            _suspendCount++;
        }

        public void ResumeNotifications()
        {
            if (_suspendCount == 0 || --_suspendCount > 0)
            {
                return;
            }
            if (_changedWhileSuspended)
            {
                _changedWhileSuspended = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item != null)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        protected override void SetItem(int index, T item)
        {
            Detach(this[index]);
            base.SetItem(index, item);
            if (item != null)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            Detach(item);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            foreach (var item in items)
            {
                Detach(item);
            }
        }

        private void Detach(T item)
        {
            if (item == null)
            {
                return;
            }
            item.PropertyChanged -= OnItemPropertyChanged;
            (item as IRemovedFromCollectionAware)?.OnRemovedFromCollection();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (NotificationsSuspended)
            {
                _changedWhileSuspended = true;
                return;
            }
            base.OnCollectionChanged(e);
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (NotificationsSuspended)
            {
                _changedWhileSuspended = true;
                return;
            }
            ItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SortDescriptorCollection : ObservableItemCollection<ISortDescriptor>
    {
    }

    /// <summary>
    /// Filters joined with And: an item passes when it satisfies every descriptor.
    /// </summary>
    public class CompositeFilterDescriptorCollection : ObservableItemCollection<IFilterDescriptor>
    {
    }

    /// <summary>
    /// The source items, filtered by FilterDescriptors and ordered by SortDescriptors (first
    /// descriptor first, ties keep the source order). Any change of the source or the descriptors
    /// is reported as a reset.
    /// </summary>
    public class QueryableCollectionView : IEnumerable, INotifyCollectionChanged, IDisposable
    {
        private readonly NotifyCollectionChangedEventHandler _sourceCollectionChanged;
        private List<object> _view;

        public QueryableCollectionView(IEnumerable sourceCollection)
        {
            SourceCollection = sourceCollection ?? throw new ArgumentNullException(nameof(sourceCollection));
            _sourceCollectionChanged = (sender, args) => Refresh();
            if (sourceCollection is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += _sourceCollectionChanged;
            }
            SortDescriptors.CollectionChanged += (sender, args) => Refresh();
            SortDescriptors.ItemChanged += (sender, args) => Refresh();
            FilterDescriptors.CollectionChanged += (sender, args) => Refresh();
            FilterDescriptors.ItemChanged += (sender, args) => Refresh();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IEnumerable SourceCollection { get; }

        public SortDescriptorCollection SortDescriptors { get; } = new SortDescriptorCollection();

        public CompositeFilterDescriptorCollection FilterDescriptors { get; } = new CompositeFilterDescriptorCollection();

        public IEnumerator GetEnumerator()
        {
            return (_view ?? (_view = BuildView())).GetEnumerator();
        }

        /// <summary>
        /// Stops following the source collection.
        /// </summary>
        public void Dispose()
        {
            if (SourceCollection is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged -= _sourceCollectionChanged;
            }
        }

        public void Refresh()
        {
            _view = null;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private List<object> BuildView()
        {
            var filters = FilterDescriptors.ToList();
            IEnumerable<object> items = SourceCollection.Cast<object>().Where(item => filters.All(f => f.SatisfiesFilter(item)));

            IOrderedEnumerable<object> ordered = null;
            foreach (var descriptor in SortDescriptors)
            {
                var sort = descriptor;
                var descending = sort.SortDirection == ListSortDirection.Descending;
                if (ordered == null)
                {
                    ordered = descending
                        ? items.OrderByDescending(sort.GetSortKey, Comparer<object>.Default)
                        : items.OrderBy(sort.GetSortKey, Comparer<object>.Default);
                }
                else
                {
                    ordered = descending
                        ? ordered.ThenByDescending(sort.GetSortKey, Comparer<object>.Default)
                        : ordered.ThenBy(sort.GetSortKey, Comparer<object>.Default);
                }
            }
            return (ordered ?? items).ToList();
        }
    }
}
