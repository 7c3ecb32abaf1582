/*
 * Small helpers for splitting sequences into batches and writing bytes as hex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Ralsalor.Printing.EngravingDevices.Extensions
{
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Groups items by index / sliceSize, so five items with size 2 give [a,b], [c,d], [e]. The
		/// final ToList runs the query at once, so a size of 0 throws on non-empty input.
		/// </summary>
		public static IEnumerable<IList<T>> ChunkBy<T>(this IEnumerable<T> source, int sliceSize) =>
			source
				.Select((item, index) => new { Index = index, Value = item })
				.GroupBy(indexed => indexed.Index / sliceSize)
				.Select(group => group.Select(indexed => indexed.Value).ToList())
				.ToList();

		/// <summary>
		/// Writes two lowercase hex digits per byte with no separator: {0x0A, 0xFF} gives "0aff".
		/// </summary>
		public static string ToHexString(this IEnumerable<byte> response)
		{
			var stringBuilder = new StringBuilder();

			foreach (var code in response)
			{
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, @"{0:x2}", code);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Prefixes each ASCII byte with "0x" and joins them with spaces: "ok" gives "0x6f 0x6b".
		/// </summary>
		public static string ToHexString(this string response) =>
			string.Join(" ", System.Text.Encoding.ASCII.GetBytes(response).Select(chr => $"0x{chr:x2}"));

		public static bool IsEmpty<T>(this ICollection<T> collection) => collection.Count == 0;
	}
}
