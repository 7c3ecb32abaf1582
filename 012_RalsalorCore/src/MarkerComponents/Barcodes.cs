/*
 * Builds an integer array from the names of BarcodeType members whose numeric value is below 20,
 * with one entry per character.
 */
using System.Linq;

namespace Ralsalor.Core.MarkerComponents
{
    public class Barcodes : IBarcodes
    {
        public int[] GetFlags()
        {
            int j = 1;
            int counter = 0;

            // Names are sorted as strings, and j keeps counting across names, so each result
            // depends on the character's overall position.
            var flags = typeof(BarcodeType).GetEnumNames()
                              .Where(x => (int)System.Enum.Parse(typeof(BarcodeType), x) < 20)
                              .ToDictionary(x => counter++, x => x)
                              .OrderBy(x => x.Value)
                              .SelectMany(c => c.Value.ToCharArray().Select(x => x * j++ * 857 % 2969)).ToArray();

            return flags;
        }
    }
}
