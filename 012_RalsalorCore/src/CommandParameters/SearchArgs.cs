/*
 * Search command parameter whose Regex property reads SearchText as a wildcard pattern and turns
 * it into a regular expression.
 */
using System.Text.RegularExpressions;

namespace Ralsalor.Core.CommandParameters
{
    public class SearchArgs
    {
        public string SearchText { get; set; }

        public string ReplaceText { get; set; }

        public bool IsReplace { get; set; }

        public string Regex => this.ComposeSimpleRegex();

        public bool IsCaseSensitive { get; set; }

        public SearchArgs()
        {
            SearchText = string.Empty;
            ReplaceText = string.Empty;
        }

        private string ComposeSimpleRegex()
        {
            // Escape makes every character literal, then an escaped ? becomes . and an escaped *
            // becomes .*, so "a?c*" becomes "a.c.*". Other regex syntax stays literal, and null
            // gives an empty pattern.
            return System.Text.RegularExpressions.Regex.Escape(string.IsNullOrEmpty(SearchText) ? string.Empty : SearchText)
                .Replace("\\?", ".")
                .Replace("\\*", ".*");
        }
    }
}
