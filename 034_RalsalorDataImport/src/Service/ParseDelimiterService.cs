/*
 * Tries tab, semicolon, comma and space in that order and returns the first under which the first
 * line has two or more fields and each later line has the same count; tab is the fallback. Field
 * counting walks each line and lets a double-quoted field hold the delimiter but no quote.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ralsalor.DataImport.Service
{
    public class ParseDelimiterService : IParseDelimiterService
    {
        /// <summary>
        /// Matches a leading quoted field up to its first closing quote; an unclosed quote fails
        /// the match and the line counts as -1.
        /// </summary>
        private readonly Regex csvQuotedSplit = new Regex(@"^""([^""""]*?)""");
        private readonly char[] delimiters = new char[] { '\t', ';', ',', ' ' };

        public char ParseFor(string[] lines)
        {
            // Nulls are dropped; if no lines remain, ParseLines succeeds at once and tab wins.
            var filteredLines = lines.Where(l => l != null).ToArray();
            foreach (var d in delimiters)
            {
                if (ParseLines(filteredLines, d))
                {
                    return d;
                }
            }

            return delimiters[0];
        }

        private bool ParseLines(IEnumerable<string> lines, char delimiter)
        {
            var firstLine = true;
            var firstLineCount = 0;

            foreach (var line in lines)
            {
                if (firstLine)
                {
                    firstLine = false;
                    firstLineCount = CountFields(line, delimiter);
                    // A count of 1 means the delimiter never occurs and -1 means an unparsable
                    // line, so either rejects this candidate.
                    if (firstLineCount != -1 && firstLineCount != 1)
                    {
                        continue;
                    }

                    return false;
                }

                if (CountFields(line, delimiter) != firstLineCount)
                {
                    return false;
                }
            }

            return true;
        }

        private int CountFields(string line, char delimiter)
        {
            var splitCount = 0;
            var sectionToCheck = line;

            while (true)
            {
                var quotedMatch = sectionToCheck.StartsWith("\"", StringComparison.OrdinalIgnoreCase)
                    ? csvQuotedSplit.Match(sectionToCheck)
                    : new Regex(string.Format(
                            CultureInfo.CurrentCulture,
                            "^[^{0}]*",
                            Regex.Escape(delimiter.ToString(CultureInfo.CurrentCulture))))
                        .Match(sectionToCheck);
                if (!quotedMatch.Success)
                {
                    break;
                }

                splitCount++;

                var matchIndex = quotedMatch.Index;
                var matchLen = quotedMatch.Length;
                // Example with ';': "a;b;c" matches a, then b, then c fills the rest, giving 3; an
                // empty line gives 1.
                if (matchLen == sectionToCheck.Length)
                {
                    return splitCount;
                }

                // A match found past index zero, or a match not followed by the
                // delimiter, makes the whole line unparsable.
                if (matchIndex != 0 || sectionToCheck[matchLen] != delimiter)
                {
                    return -1;
                }

                // Skips the field and its delimiter; a trailing delimiter leaves an empty rest
                // that counts as one more field.
                sectionToCheck = sectionToCheck.Substring(matchLen + 1);
            }

            return -1;
        }
    }
}
