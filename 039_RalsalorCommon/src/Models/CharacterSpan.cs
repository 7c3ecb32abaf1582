/*
 * Holds a run of characters that all began from one first character, recording whether that first
 * character was a digit; Expand appends further characters.
 */
using System.Collections.Generic;

namespace Ralsalor.Common.Models
{
    internal class CharacterSpan
    {
        public CharacterSpan(char character)
        {
            IsDigit = char.IsDigit(character);
            Characters = new List<char> { character };
        }

        public bool IsDigit { get; private set; }

        public List<char> Characters { get; }

        public void Expand(char character)
        {
            Characters.Add(character);
        }
    }
}
