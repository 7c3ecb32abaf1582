/*
 * Defines which characters get replaced and with what: a superscript two and the Ukrainian і and
 * І, each mapped to its substitute in OverrideMap, while ToOverride collects both sets into one
 * lookup.
 */
using System.Collections.Generic;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Printing.TSeriesDevices
{
    public static class CharacterConstants
    {
        public static readonly ISet<char> ToOverride;

        public static readonly ISet<char> SymbolsToOverride = new HashSet<char>
        {
            '²'
        };

        public static readonly ISet<char> UkrainianCharactersToOverride = new HashSet<char>
        {
            'і', 'І'
        };

        public static readonly IDictionary<char, char> OverrideMap = new Dictionary<char, char>
        {
            { '²', '\uE404' },
            { 'і', 'i' },
            { 'І', 'I' }
        };

        /// <summary>
        /// Static field initializers run in textual order before this body, so both source sets are
        /// already filled here; every key in OverrideMap belongs to exactly one of them.
        /// </summary>
        static CharacterConstants()
        {
            ToOverride = new HashSet<char>();

            ToOverride.AddRange(SymbolsToOverride);
            ToOverride.AddRange(UkrainianCharactersToOverride);
        }
    }
}
