using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The alphabet of the Ralsalor ID: 32 characters, so a pair of them holds a 10-bit value
/// (32 * 32 = 1024). The program's own table is not in the sources; this one is the Crockford
/// Base32 alphabet (digits and capitals without I, L, O and U), so IDs made here differ from the
/// program's.
/// </summary>
internal static class EncodingTables
{
    public static readonly IList<char> Alphabet = "0123456789ABCDEFGHJKMNPQRSTVWXYZ".ToCharArray();

    /// <summary>
    /// Value of each alphabet character, its index in Alphabet.
    /// </summary>
    public static readonly IDictionary<char, int> CharValues =
        Alphabet.Select((character, index) => new { character, index }).ToDictionary(e => e.character, e => e.index);
}
