/*
 * Returns the current culture's list separator, reading it anew on each access.
 */
using System.Globalization;

namespace Ralsalor.Core.Wrappers
{
    public class RegionalizationInfoWrapper : IRegionalizationInfoWrapper
    {
        public string LineSeparator => CultureInfo.CurrentCulture.TextInfo.ListSeparator;
    }
}
