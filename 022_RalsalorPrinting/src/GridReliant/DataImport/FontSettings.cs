/*
 * Supplies the font choices for marker formatting: the names of the installed system font families
 * with unusable entries filtered out, plus a fixed list of font sizes.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public static class FontSettings
    {
        public static IList<string> GetFontNamesList()
        {
            InstalledFontCollection installedFontCollection = new InstalledFontCollection();
            // FilterBrokenFontFamily serves as the predicate, so only names it accepts reach the
            // returned list.
            return installedFontCollection.Families.Select(x => x.Name).Where(FilterBrokenFontFamily).ToList();
        }

        public static bool FilterBrokenFontFamily(string familyName)
        {
            // Rejects null or blank names, names starting with "Z@R" and names ending in ".tmp".
            return !string.IsNullOrWhiteSpace(familyName) && !familyName.StartsWith("Z@R") && !familyName.EndsWith(".tmp");
        }

        /// <summary>
        /// 23 sizes in ascending order, from 1.5 to 72.
        /// </summary>
        public static IList<decimal> FontSizes { get; } = new List<decimal>
        {
            1.5M,
            2,
            3,
            4,
            5,
            6,
            7,
            8,
            9,
            10,
            11,
            12,
            14,
            16,
            18,
            20,
            22,
            24,
            26,
            28,
            36,
            48,
            72
        };
    }
}
