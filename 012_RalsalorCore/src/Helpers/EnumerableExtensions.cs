/*
 * LINQ-style helpers for iterating, bulk-adding, joining, indexing, casting and testing sequences
 * for emptiness.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Core.Helpers
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                action(item);
            }
        }

        /// <summary>
        /// Calls Add once per element, so the target's own rules, such as rejecting duplicates,
        /// apply to each one.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> enumerable, IEnumerable<T> toAdd)
        {
            foreach (var item in toAdd)
            {
                enumerable.Add(item);
            }
        }

        public static string JoinStrings(this IEnumerable<string> enumerable, string joint)
        {
            return string.Join(joint, enumerable);
        }

        /// <summary>
        /// Lazy: indexes are zero-based and assigned only as the result is enumerated.
        /// </summary>
        public static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> source)
        {
            return source.Select((item, index) => (item, index));
        }

        /// <summary>
        /// Enumerates at once; any element that is not a T throws InvalidCastException.
        /// </summary>
        public static T[] CastArray<T>(this IEnumerable source)
        {
            return source.Cast<T>().ToArray();
        }

        /// <summary>
        /// Any stops after the first element, so long or lazy sequences are not fully enumerated.
        /// </summary>
        public static bool Empty<TSource>(this IEnumerable<TSource> source) => !source.Any();
    }



}
