/*
 * Guesses a text table's delimiter by trying tab, semicolon, comma and space in order. It returns
 * the first one that gives every line the same column count, with more than one column on the
 * first line. ColumnCount splits a single line into fields, and tab is the fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Norbeza.Infrastructure.DataImport.Services
{
    public class ParseDelimiterService : IParseDelimiterService
    {
        private readonly Regex _quoted = new Regex("\"[^\"]*\"");
        /// <summary>
        /// Array order sets the priority: if every line is "a;b,c", ';' wins because it is tried
        /// before ','.
        /// </summary>
        private readonly char[] _delimiters = { '\t', ';', ',', ' ' };
        
        public char ParseFor(string[] lines)
        {
            // If every entry is null, CheckDelimiter gets no lines and returns true for the first
            // candidate, so tab is chosen.
            var nonNullLines = lines.Where(x => x != null).ToArray();
            foreach (var delimiter in _delimiters)
            {
                if (CheckDelimiter(nonNullLines, delimiter))
                {
                    return delimiter;
                }
            }

            return _delimiters[0];
        }

        private bool CheckDelimiter(
            IEnumerable<string> lines,
            char delimiter)
        {
            bool first = true;
            int firstCount = 0;
            foreach (var line in lines)
            {
                if (first)
                {
                    first = false;
                    firstCount = ColumnCount(line, delimiter);

                    // if at the first line there is either 1 column or no columns
                    // then we're probably mismatching like "Count: 1", so return false
                    if (firstCount == -1 || firstCount == 1)
                        return false;
                    else
                        continue;   
                }

                var count = ColumnCount(line, delimiter);

                if (count != firstCount)
                    return false;
            }
            return true;
        }

        private int ColumnCount(
            string line,
            char delimiter)
        {
            int count = 0;
            var current = line;
            while (true)
            {
                // this regex is a lot simpler because it takes in account that there are no odd number of quotes
                var regex = current.StartsWith("\"", StringComparison.OrdinalIgnoreCase) ? 
                    _quoted :
                    new Regex(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "[^{0}]*",
                            Regex.Escape(delimiter.ToString(CultureInfo.CurrentCulture))));

                var match = regex.Match(current);

                if (!match.Success)
                {
                    break;
                }

                count++;

                int index = match.Index;
                int length = match.Length;

                // For "a,b" with ',', the first match "a" has length 1, not 3, and current[1] is
                // ','. So current becomes "b", which then matches whole and returns 2. A trailing
                // delimiter leaves "", which matches empty, so "a," also counts 2.
                if (length == current.Length)
                {
                    return count;
                }
                else if (index == 0 && current[length] == delimiter)
                {
                    current = current.Substring(length + 1);
                }
                else
                {
                    return -1;
                }
            }

            return -1;
        }
    }
}
