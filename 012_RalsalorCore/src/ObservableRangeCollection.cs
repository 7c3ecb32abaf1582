using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Ralsalor.Core
{
    /// <summary>
    /// Observable collection whose range operations raise a single Reset notification instead of
    /// one per item.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> collection)
        {
            ChangeRange(() =>
            {
                foreach (var item in collection)
                {
                    Items.Add(item);
                }
            });
        }

        /// <summary>
        /// Removes the first occurrence of each given item; items not in the collection are
        /// skipped.
        /// </summary>
        public void RemoveRange(IEnumerable<T> collection)
        {
            ChangeRange(() =>
            {
                foreach (var item in collection)
                {
                    Items.Remove(item);
                }
            });
        }

        /// <summary>
        /// Clears the collection and fills it with the given items.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> collection)
        {
            // Materialized first, so replacing a collection with a query over itself still works.
            var items = new List<T>(collection);
            ChangeRange(() =>
            {
                Items.Clear();
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            });
        }

        /// <summary>
        /// Changes the underlying list without per-item notifications and then announces the
        /// change once.
        /// </summary>
        protected void ChangeRange(System.Action change)
        {
            CheckReentrancy();
            change();
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
