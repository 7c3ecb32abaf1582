/*
 * Splits a text string into a list of strings.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface ITextSpliterService
    {
        IList<string> SplitToSymbolsTextStrings(string text);
    }
}
