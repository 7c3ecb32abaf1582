/*
 * Splits text into maximal runs of characters that agree on SymbolHelper.IsElectricSymbol, so each
 * returned string is either all electric or all not.
 */
using Ralsalor.Core.MarkerComponents;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class TextSpliterService : ITextSpliterService
    {
        public IList<string> SplitToSymbolsTextStrings(string text)
        {
            var list = new List<string>();
            // This stays null until the first character, so the first character never closes a
            // run.
            bool? lastCharIsEleric = null;

            int count = 0;

            //Split before electric characters and after them
            for (int i = 0; i < text.Length; i++)
            {
                var isEleric = SymbolHelper.IsElectricSymbol(text[i]);
                if (isEleric != lastCharIsEleric)
                {
                    if (lastCharIsEleric != null)
                    {
                        var symbols = text.Substring(count, i - count);
                        list.Add(symbols);
                    }

                    count = i;
                    lastCharIsEleric = isEleric;
                }
            }

            // Adds the final run. Empty text yields a single empty string, and null text throws.
            // With E electric and n not, "nnEEn" gives "nn", "EE", "n".
            var lastSymbols = text.Substring(count, text.Length - count);
            list.Add(lastSymbols);

            return list;
        }
    }
}
