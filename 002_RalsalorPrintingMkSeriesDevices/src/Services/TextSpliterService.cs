/*
 * Splits text into runs of consecutive characters that agree on SymbolHelper.IsElectricSymbol,
 * keeping their order.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class TextSpliterService : ITextSpliterService
    {
        public IList<string> SplitToSymbolsTextStrings(string text)
        {
            var segments = new List<string>();
            bool? isSymbol = null;
            var from = 0;

            for (var i = 0; i < text.Length; i++)
            {
                var isElectricSymbol = SymbolHelper.IsElectricSymbol(text[i]);

                if (isElectricSymbol == isSymbol)
                    continue;

                //New segment
                if (isSymbol != null)
                {
                    var str = text.Substring(@from, i - @from);
                    segments.Add(str);
                }

                from = i;
                isSymbol = isElectricSymbol;
            }

            // The last run is added after the loop, so empty text yields one empty string.
            var resultString = text.Substring(@from, text.Length - @from);
            segments.Add(resultString);

            return segments;
        }
    }
}
