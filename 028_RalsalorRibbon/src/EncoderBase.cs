/*
 * Packs bytes into 10-bit groups, each written as two EncodingTables.Alphabet characters
 * (quotient, then remainder by the alphabet size), with optional dashes; GuidEncoder and
 * SignedIdFormatter both build their strings here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal class EncoderBase
{
    protected EncoderBase()
    {
    }

    protected static StringBuilder EncodeGrouped(ICollection<byte> array, int dash)
    {
        var sb = new StringBuilder(array.Count);
        int dashloc = dash;
        int buffer = 0;
        int storedBits = 0;
        foreach (var b in array)
        {
            // dashloc counts written groups and is checked only before the next byte, so a dash
            // goes in after every two groups; a start of 1 puts the first dash after one group.
            if (dashloc == 2)
            {
                sb.Append('-');
                dashloc = 0;
            }

            if (storedBits + 8 < 10)
            {
                buffer = buffer << 8 | (0xFF & b);
                storedBits += 8;
            }
            else
            {
                var bitsLeft = 10 - storedBits;
                buffer = ((buffer << 8 | b) >> 8 - bitsLeft);
                sb.Append(EncodingTables.Alphabet[buffer / EncodingTables.Alphabet.Count]);
                sb.Append(EncodingTables.Alphabet[buffer % EncodingTables.Alphabet.Count]);
                dashloc++;

                // we dont touch the top bits so lets clear them
                buffer = (byte) (b << bitsLeft) >> bitsLeft;
                storedBits = 8 - bitsLeft;
            }
        }

        // Leftover bits are zero-padded on the right into one last group: 16 bytes give 12 full
        // groups plus 8 bits, so 13 groups.
        if (storedBits > 0)
        {
            buffer = buffer << 10 - storedBits;
            sb.Append(EncodingTables.Alphabet[buffer / EncodingTables.Alphabet.Count]);
            sb.Append(EncodingTables.Alphabet[buffer % EncodingTables.Alphabet.Count]);
        }

        return sb;
    }
}
