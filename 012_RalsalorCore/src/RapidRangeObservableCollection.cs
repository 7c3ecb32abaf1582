using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Core
{
    /// <summary>
    /// Range collection that also inserts and removes by index, each operation raising a single
    /// Reset notification.
    /// </summary>
    public class RapidRangeObservableCollection<T> : ObservableRangeCollection<T>
    {
        public RapidRangeObservableCollection()
        {
        }

        public RapidRangeObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Inserts the items one after another starting at index.
        /// </summary>
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            ChangeRange(() =>
            {
                foreach (var item in collection)
                {
                    Items.Insert(index++, item);
                }
            });
        }

        /// <summary>
        /// Inserts each value at its key, lowest key first, so every item ends up at the index
        /// given as its key.
        /// </summary>
        public void InsertRange(IDictionary<int, T> itemsByIndex)
        {
            ChangeRange(() =>
            {
                foreach (var pair in itemsByIndex.OrderBy(pair => pair.Key))
                {
                    Items.Insert(pair.Key, pair.Value);
                }
            });
        }

        /// <summary>
        /// Removes the items at the given indexes in the order given; pass the highest index first
        /// so that each index refers to the collection as it was before the call.
        /// </summary>
        public void RemoveRangeAt(IEnumerable<int> indexes)
        {
            ChangeRange(() =>
            {
                foreach (var index in indexes)
                {
                    Items.RemoveAt(index);
                }
            });
        }
    }
}
