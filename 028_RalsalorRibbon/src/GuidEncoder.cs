/*
 * Turns a Guid into EncoderBase's grouped text and back. Encode passes the Guid's 16 bytes with a
 * dash start of 1; Decode reads character pairs as 10-bit values, unpacks them to bytes and
 * returns null instead of throwing on bad input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.License;

internal class GuidEncoder : EncoderBase, IGuidConverter
{
    private const int SuffixLength = 16;

    public string Encode(Guid guid)
    {
        var dashloc = 1;
        return EncodeGrouped(guid.ToByteArray(), dashloc).ToString();
    }

    public Guid? Decode(string guid)
    {
        var currentByteValue = new List<byte>();
        // Input is upper-cased before lookup, and dashes are stripped wherever they appear.
        var list = guid.ToUpper(CultureInfo.InvariantCulture).Replace("-", "").ToCharArray().ToList();
        var storedBits = 0;
        int buffer = 0;

        for (var i = 0; i < list.Count(); i += 2)
        {
            if (i + 1 >= list.Count)
            {
                return null;
            }

            if (!EncodingTables.CharValues.ContainsKey(list[i]) ||
                !EncodingTables.CharValues.ContainsKey(list[i + 1]))
            {
                return null;
            }

            int value1 = EncodingTables.CharValues[list[i]];
            int value2 = EncodingTables.CharValues[list[i + 1]];
            int value = value1*EncodingTables.Alphabet.Count + value2;

            // add value 10 bits
            buffer = buffer << 10 | value;
            storedBits += 10;

            // if there are enough bits lets build a byte
            while (storedBits >= 8)
            {
                // storedBits cycles 10→2, 12→4, 14→6, 16→0, so at most 8 bits are offloaded, and
                // the mask below keeps only the low bitstooffload bits.
                var bitstooffload = storedBits - 8;
                var byteToAdd = (byte) (buffer >> bitstooffload);
                currentByteValue.Add(byteToAdd);

                buffer = (byte) (buffer << (8 - bitstooffload)) >> (8 - bitstooffload);
                storedBits -= 8;
            }
        }

        // The 2 padding bits from the final pair are dropped; 26 characters yield exactly 16
        // bytes, and any other length fails.
        if (currentByteValue.Count != SuffixLength)
        {
            return null;
        }

        return new Guid(currentByteValue.ToArray());
    }
}
