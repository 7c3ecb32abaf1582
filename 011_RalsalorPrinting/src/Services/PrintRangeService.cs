/*
 * Builds the print ranges for a marking document from one of three choices, checked in this order:
 * all markers, the selected markers, or a comma-separated custom text. Each range holds a
 * zero-based start index into document.Markers and a count of markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.Services
{
    public class PrintRangeService : IPrintRangeService
    {
        public IList<IPrintRange> CreateRangeFor(bool all, bool selected, string customText, IMarkingDocument document, IList<IMarker> selectedMarkers)
        {
            IList<IPrintRange> result;
            if (all)
            {
                result = createPrintRangesForAll(document);
            }
            else if (selected)
            {
                result = createPrintRangesForSelected(document, selectedMarkers);
            }
            else
            {
                result = parsePrintRangeText(customText);
            }

            return result;
        }

        private static IList<IPrintRange> parsePrintRangeText(string customText)
        {
            var result = new List<IPrintRange>();

            if (string.IsNullOrEmpty(customText))
            {
                return result;
            }

            var printRanges = customText.Split(',');
            // Each part should hold a one-based start number, optionally followed by "-" or "/"
            // and an end number that may carry an "L" prefix. The match may sit anywhere in the
            // part, and parts with no digits are skipped.
            var regex = new Regex("(\\d+)(?:[-/](L\\d+|\\d+))?");

            foreach (string printRange in printRanges)
            {
                var match = regex.Match(printRange);
                if (match.Success)
                {
                    string intStart = match.Groups[1].Value;
                    string end = match.Groups[2].Value;
                    int startIndex;
                    if (Int32.TryParse(intStart, out startIndex))
                    {
                        int count = calculateRangeCount(end, startIndex);
                        // The one-based start the user typed becomes zero-based, so "3-7" gives
                        // PrintRange(2, 5).
                        var range = new PrintRange(startIndex - 1, count);                        
                        result.Add(range);
                    }
                }
            }

            return result;
        }

        private static int calculateRangeCount(string showStrategyString, int startIndex)
        {
            // A lone number such as "4" prints exactly one marker.
            int result = 1;
            if (string.IsNullOrEmpty(showStrategyString))
            {
                return result;
            }

            int end;
            // The end may carry a leading "L", as in "3-L7"; it is dropped before parsing.
            if (Int32.TryParse(showStrategyString.TrimStart('L'), out end))
            {
                // The end is inclusive: start 3 and end 7 give 1 + 7 - 3 = 5. An end below the
                // start gives a count of zero or less.
                result = 1 + end - startIndex;
            }

            return result;
        }

        private static IList<IPrintRange> createPrintRangesForSelected(IMarkingDocument document, IEnumerable<IMarker> selectedMarkers)
        {
            // Builds one single-marker range per selected marker, sorted so the ranges follow
            // document order; duplicates are kept.
            return selectedMarkers.Select(marker => new PrintRange(document.Markers.IndexOf(marker), 1)).Cast<IPrintRange>().OrderBy(range => range.StartIndex).ToList();
        }

        private static List<IPrintRange> createPrintRangesForAll(IMarkingDocument document)
        {
            // Builds a single range from index 0 that covers every marker; an empty document gives
            // a count of 0.
            return new List<IPrintRange>
                {
                    new PrintRange(0, document.Markers.Count)
                };
        }

    }
}
