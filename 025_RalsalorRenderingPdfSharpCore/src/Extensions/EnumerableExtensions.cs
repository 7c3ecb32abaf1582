using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Rendering.PdfSharpCore.Extensions
{
    /// <summary>
    /// Splits a sequence into ordered chunks of a fixed size.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// From a ordered collection, split by x elements count.
        /// </summary>
        /// <typeparam name="T">Type.</typeparam>
        /// <param name="source">Source to be split.</param>
        /// <param name="sliceSize">Slice size.</param>
        /// <returns>Return a collection of collection of size x.</returns>
        public static IEnumerable<IList<T>> ChunkBy<T>(this IEnumerable<T> source, int sliceSize)
        {
            // With sliceSize 3, seven items give chunks of 3, 3 and 1; an empty source gives no
            // chunks, and a sliceSize of zero throws DivideByZeroException once enumerated.
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / sliceSize)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }
    }
}
