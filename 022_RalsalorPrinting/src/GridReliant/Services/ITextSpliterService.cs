/*
 * Contract for splitting one text string into a list of symbol strings.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface ITextSpliterService
    {
        IList<string> SplitToSymbolsTextStrings(string text);
    }
}
