/*
 * Builds a two-way table between Unicode characters and 16-bit printer character codes, filled by
 * the constructor; no public member adds entries afterwards. Each AddTranslation call stores the
 * code as a two-byte big-endian array for the character-to-code direction and as the plain short
 * for the reverse direction. ConvertToRalsalor returns null for a character with no entry, whereas
 * ConvertToUnicode throws KeyNotFoundException for an unregistered code. Besides named letters,
 * three loops register private-use characters whose code point is the printer code plus 0xE000.
 */
using System;
using System.Collections.Generic;

namespace Ralsalor.Printers.TSeries.Services
{
    public class RalsalorUnicodeSymbolConverter : IUnicodeSymbolConverter
    {
        /// <summary>
        /// Registration order matters only for characters listed twice, since the first code given
        /// for a character wins; every code must be distinct because the reverse dictionary rejects
        /// repeats with ArgumentException.
        /// </summary>
        public RalsalorUnicodeSymbolConverter()
        {
            // Uppercase letters here run from 0x220, and their lowercase forms below sit exactly
            // 0x10 higher, e.g. 'Ą' 0x220 and 'ą' 0x230.
            AddTranslation('Ą', 0x220); //544
            AddTranslation('Ć', 0x221); //545
            AddTranslation('Ę', 0x222); //546
            AddTranslation('Ł', 0x223); //547
            AddTranslation('Ń', 0x224); //548
            AddTranslation('Ó', 0x225); //549
            AddTranslation('Ś', 0x226); //550
            AddTranslation('Ź', 0x227); //551
            AddTranslation('Ż', 0x228); //552

            AddTranslation('ą', 0x230); //560
            AddTranslation('ć', 0x231); //561
            AddTranslation('ę', 0x232); //562
            AddTranslation('ł', 0x233); //563
            AddTranslation('ń', 0x234); //564
            AddTranslation('ó', 0x235); //565
            AddTranslation('ś', 0x236); //566
            AddTranslation('ź', 0x237); //567
            AddTranslation('ż', 0x238); //568

            // Accented Latin letters and symbols take the single-byte range 0x80 to 0xAC.
            AddTranslation('á', 0x80); //128
            AddTranslation('â', 0x81); //129
            AddTranslation('ä', 0x82); //130
            AddTranslation('à', 0x83); //131
            AddTranslation('å', 0x84); //132
            AddTranslation('é', 0x85); //133
            AddTranslation('ê', 0x86); //134
            AddTranslation('ë', 0x87); //135
            AddTranslation('è', 0x88); //136
            AddTranslation('í', 0x89); //137
            AddTranslation('î', 0x8A); //138
            AddTranslation('ï', 0x8B); //139
            AddTranslation('ì', 0x8C); //140
            // 'ó' was already registered at 0x235 above, so this call only adds the reverse entry
            // 0x8D to 'ó'; ConvertToRalsalor('ó') still returns {0x02, 0x35}.
            AddTranslation('ó', 0x8D); //141
            AddTranslation('ô', 0x8E); //142
            AddTranslation('ö', 0x8F); //143
            AddTranslation('ò', 0x90); //144
            AddTranslation('ú', 0x91); //145
            AddTranslation('û', 0x92); //146
            AddTranslation('ü', 0x93); //147
            AddTranslation('ù', 0x94); //148
            AddTranslation('ÿ', 0x95); //149
            AddTranslation('ñ', 0x96); //150
            AddTranslation('ç', 0x97); //151
            AddTranslation('Ä', 0x98); //152
            AddTranslation('Å', 0x99); //153
            AddTranslation('É', 0x9A); //154
            AddTranslation('Ö', 0x9B); //155
            AddTranslation('Ü', 0x9C); //156
            AddTranslation('Ñ', 0x9D); //157
            AddTranslation('Ç', 0x9E); //158
            AddTranslation('ª', 0x9F); //159
            AddTranslation('º', 0xA0); //160
            AddTranslation('æ', 0xA1); //161
            AddTranslation('Æ', 0xA2); //162
            AddTranslation('¿', 0xA3); //163
            AddTranslation('¡', 0xA4); //164
            AddTranslation('ß', 0xA5); //165
            AddTranslation('µ', 0xA6); //166
            AddTranslation('Ω', 0xA7); //167
            AddTranslation('¢', 0xA8); //168
            AddTranslation('£', 0xA9); //169
            AddTranslation('¥', 0xAA); //170
            AddTranslation('₧', 0xAB); //171
            AddTranslation('ƒ', 0xAC); //172
            // Cyrillic uppercase occupies 0x120 to 0x140 and lowercase 0x150 to 0x170, so each
            // lowercase code is its uppercase code plus 0x30, e.g. 'А' 0x120 and 'а' 0x150.
            AddTranslation('А', 0x120); //288
            AddTranslation('Б', 0x121); //289
            AddTranslation('В', 0x122); //290
            AddTranslation('Г', 0x123); //291
            AddTranslation('Д', 0x124); //292
            AddTranslation('Е', 0x125); //293
            AddTranslation('Ё', 0x126); //294
            AddTranslation('Ж', 0x127); //295
            AddTranslation('З', 0x128); //296
            AddTranslation('И', 0x129); //297
            AddTranslation('Й', 0x12A); //298
            AddTranslation('К', 0x12B); //299
            AddTranslation('Л', 0x12C); //300
            AddTranslation('М', 0x12D); //301
            AddTranslation('Н', 0x12E); //302
            AddTranslation('О', 0x12F); //303
            AddTranslation('П', 0x130); //304
            AddTranslation('Р', 0x131); //305
            AddTranslation('С', 0x132); //306
            AddTranslation('Т', 0x133); //307
            AddTranslation('У', 0x134); //308
            AddTranslation('Ф', 0x135); //309
            AddTranslation('Х', 0x136); //310
            AddTranslation('Ц', 0x137); //311
            AddTranslation('Ч', 0x138); //312
            AddTranslation('Ш', 0x139); //313
            AddTranslation('Щ', 0x13A); //314
            AddTranslation('Ъ', 0x13B); //315
            AddTranslation('Ы', 0x13C); //316
            AddTranslation('Ь', 0x13D); //317
            AddTranslation('Э', 0x13E); //318
            AddTranslation('Ю', 0x13F); //319
            AddTranslation('Я', 0x140); //320
            AddTranslation('а', 0x150); //336
            AddTranslation('б', 0x151); //337
            AddTranslation('в', 0x152); //338
            AddTranslation('г', 0x153); //339
            AddTranslation('д', 0x154); //340
            AddTranslation('е', 0x155); //341
            AddTranslation('ё', 0x156); //342
            AddTranslation('ж', 0x157); //343
            AddTranslation('з', 0x158); //344
            AddTranslation('и', 0x159); //345
            AddTranslation('й', 0x15A); //346
            AddTranslation('к', 0x15B); //347
            AddTranslation('л', 0x15C); //348
            AddTranslation('м', 0x15D); //349
            AddTranslation('н', 0x15E); //350
            AddTranslation('о', 0x15F); //351
            AddTranslation('п', 0x160); //352
            AddTranslation('р', 0x161); //353
            AddTranslation('с', 0x162); //354
            AddTranslation('т', 0x163); //355
            AddTranslation('у', 0x164); //356
            AddTranslation('ф', 0x165); //357
            AddTranslation('х', 0x166); //358
            AddTranslation('ц', 0x167); //359
            AddTranslation('ч', 0x168); //360
            AddTranslation('ш', 0x169); //361
            AddTranslation('щ', 0x16A); //362
            AddTranslation('ъ', 0x16B); //363
            AddTranslation('ы', 0x16C); //364
            AddTranslation('ь', 0x16D); //365
            AddTranslation('э', 0x16E); //366
            AddTranslation('ю', 0x16F); //367
            AddTranslation('я', 0x170); //368

            AddTranslation('À', 0x300); //768
            AddTranslation('Á', 0x301); //769
            AddTranslation('Â', 0x302); //770
            AddTranslation('Ã', 0x303); //771
            AddTranslation('È', 0x304); //772
            AddTranslation('Ê', 0x305); //773
            AddTranslation('Ë', 0x306); //774
            AddTranslation('Í', 0x307); //775
            AddTranslation('Î', 0x308); //776
            AddTranslation('Ï', 0x309); //777
            AddTranslation('Ô', 0x30A); //778
            AddTranslation('Õ', 0x30B); //779
            AddTranslation('Ù', 0x30C); //780
            AddTranslation('Ú', 0x30D); //781
            AddTranslation('Û', 0x30E); //782
            AddTranslation('ã', 0x30F); //783
            AddTranslation('õ', 0x310); //784
            AddTranslation('Œ', 0x311); //785
            AddTranslation('œ', 0x312); //786
            AddTranslation('Ÿ', 0x313); //787
            // Registers U+E314 to U+E317 for codes 0x314 to 0x317, between 'Ÿ' at 0x313 and 'Ѓ' at
            // 0x318; the short cast is needed because i is an int.
            for (int i = 0x314; i <= 0x317; i++)
            {
                int p = i + 0xE000;
                AddTranslation((char)p, (short)i);
            }
            AddTranslation('Ѓ', 0x318); //792
            AddTranslation('Є', 0x319); //793
            AddTranslation('Ї', 0x31A); //794
            AddTranslation('ѓ', 0x31B); //795
            AddTranslation('є', 0x31C); //796
            AddTranslation('ї', 0x31D); //797
            AddTranslation('№', 0x31E); //798
            // Codes 0x320 to 0x32C pair with lowercase forms at 0x330 to 0x33C, 0x10 higher.
            AddTranslation('Č', 0x320); //800
            AddTranslation('Ď', 0x321); //801
            AddTranslation('Ě', 0x322); //802
            AddTranslation('Ň', 0x323); //803
            AddTranslation('Ř', 0x324); //804
            AddTranslation('Š', 0x325); //805
            AddTranslation('Ť', 0x326); //806
            AddTranslation('Ů', 0x327); //807
            AddTranslation('Ý', 0x328); //808
            AddTranslation('Ž', 0x329); //809
            AddTranslation('Ǧ', 0x32A); //810
            AddTranslation('İ', 0x32B); //811
            AddTranslation('Ş', 0x32C); //812

            AddTranslation('č', 0x330); //816
            AddTranslation('ď', 0x331); //817
            AddTranslation('ě', 0x332); //818
            AddTranslation('ň', 0x333); //819
            AddTranslation('ř', 0x334); //820
            AddTranslation('š', 0x335); //821
            AddTranslation('ť', 0x336); //822
            AddTranslation('ů', 0x337); //823
            AddTranslation('ý', 0x338); //824
            AddTranslation('ž', 0x339); //825
            AddTranslation('ǧ', 0x33A); //826
            AddTranslation('ı', 0x33B); //827
            AddTranslation('ş', 0x33C); //828

            // Registers 66 private-use characters, U+E0B0 to U+E0F1, for codes 0xB0 to 0xF1, just
            // above the 0x80 to 0xAC block.
            for (short i = 0xB0; i <= 0xF1; i++)
            {
                int p = i + 0xE000;
                AddTranslation((char)p, i);
            }

            // Registers 20 characters, U+E400 to U+E413, for codes 0x400 to 0x413;
            // PrinterNativeCommandsServiceBase.CharacterMap maps '²' to U+E404, which this range
            // covers as code 0x404.
            for (short i = 0x400; i <= 0x413; i++)
            {
                int p = i + 0xE000;
                AddTranslation((char)p, i);
            }
        }

        private void AddTranslation(char unicodeChar, short ralsalorAddress)
        {
            // BitConverter follows host byte order, so reversing on little-endian hosts yields
            // big-endian bytes on any host: 0x220 becomes {0x02, 0x20}, high byte first.
            var conv = BitConverter.GetBytes(ralsalorAddress);

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(conv);
            }

            // A character seen before keeps its first array, so a repeated character is skipped
            // without error in this direction.
            if (!_unicodeToRalsalorDictionary.ContainsKey(unicodeChar))
            {
                _unicodeToRalsalorDictionary.Add(unicodeChar, conv);
            }

            // Unlike the forward map, a repeated code throws ArgumentException here and aborts
            // construction.
            _ralsalorToUnicodeDictionary.Add(ralsalorAddress, unicodeChar);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so both dictionaries exist by the
        /// first AddTranslation call even though they are declared below it.
        /// </summary>
        private readonly Dictionary<char, byte[]> _unicodeToRalsalorDictionary = new Dictionary<char, byte[]>();
        private readonly Dictionary<short, char> _ralsalorToUnicodeDictionary = new Dictionary<short, char>();
        /// <summary>
        /// Throws KeyNotFoundException for an unregistered code; both 0x235 and 0x8D return 'ó'.
        /// </summary>
        public char ConvertToUnicode(short value) => _ralsalorToUnicodeDictionary[value];

        /// <summary>
        /// The stored array itself is returned, so changes a caller makes to it alter later results
        /// for that character.
        /// </summary>
        public byte[] ConvertToRalsalor(char value) =>
            _unicodeToRalsalorDictionary.ContainsKey(value)
                ? _unicodeToRalsalorDictionary[value]
                : null;

    }
}
