/*
 * Exposes the font names listed by FontSettings as an array, building a new array on each call.
 */
using System.Linq;
using Ralsalor.Common.Services;
using Ralsalor.Printing.GridReliant.DataImport;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class FontService : IFontService
    {
        public string[] GetFontNames()
        {
            return FontSettings.GetFontNamesList().ToArray();
        }
    }
}
