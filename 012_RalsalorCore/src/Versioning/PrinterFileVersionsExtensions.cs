using System.Globalization;
using System.Linq;

namespace Ralsalor.Core.Versioning
{
    public static class PrinterFileVersionsExtensions
    {
        /// <summary>
        /// The versions as eight hexadecimal digits each, separated by commas.
        /// </summary>
        public static string ConvertToString(this uint[] versions)
        {
            return string.Join(", ", versions.Select(e => e.ToString("X8", CultureInfo.InvariantCulture)));
        }
    }
}
