using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Splits the items, in order, into lists of sliceSize; the last list holds the rest. For
        /// example, 25 items sliced by 12 give 12, 12 and 1.
        /// </summary>
        public static IEnumerable<IList<T>> Slice<T>(this IEnumerable<T> source, int sliceSize)
        {
            return source
                .Select((item, index) => new { Index = index, Value = item })
                .GroupBy(indexed => indexed.Index / sliceSize)
                .Select(group => group.Select(indexed => indexed.Value).ToList());
        }

        /// <summary>
        /// Reverses the items inside each list, keeping the order of the lists; e.g. [1, 2], [3]
        /// gives [2, 1], [3].
        /// </summary>
        public static IEnumerable<IList<T>> ReverseChildren<T>(this IEnumerable<IList<T>> source)
        {
            return source.Select(child => (IList<T>)child.Reverse().ToList());
        }
    }
}
