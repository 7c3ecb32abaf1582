/*
 * Builds a fixed lookup table that maps each GS1 application identifier code to its data rules:
 * the minimum and maximum data length, whether the code has a predefined length, and which
 * character set its data may use. The type initializer fills the static field through Create.
 * Create feeds each row to Add, either directly or through AddRange, which expands a numeric span
 * of codes into one row per code. Gs1ContentParser reads the table to recognise codes in both
 * bracketed and raw input and to check each element's data. Keys are digit strings two to four
 * characters long, and leading zeros are kept.
 */
using System.Collections.Generic;

namespace Ralsalor.Common.Models.Barcodes
{
    internal static class Gs1ApplicationIdentifiers
    {
        /// <summary>
        /// Lookups use TryGetValue on the exact key, so "1" and "01" are different lookups. A code
        /// missing from the table makes Gs1ContentParser fail with ContentFault.
        /// </summary>
        public static readonly IDictionary<string, Gs1ApplicationIdentifier> All = Create();

        /// <summary>
        /// Add uses Dictionary.Add, so listing a code twice, directly or inside a span, throws
        /// ArgumentException from the type initializer. That surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static IDictionary<string, Gs1ApplicationIdentifier> Create()
        {
            var result = new Dictionary<string, Gs1ApplicationIdentifier>();

            // The arguments after the code are the minimum data length, the maximum data length,
            // the predefined-length flag and the data type. For "00" both lengths are 18, so
            // exactly 18 digits must follow it. With the flag true, the parser writes no separator
            // after this element, and in raw input it rejects a group separator right after it.
            Add(result, "00", 18, 18, true, Gs1DataType.N);
            Add(result, "01", 14, 14, true, Gs1DataType.N);
            Add(result, "02", 14, 14, true, Gs1DataType.N);
            Add(result, "03", 14, 14, true, Gs1DataType.N);
            // This is a variable-length row: 1 to 20 characters from the default set (letters,
            // digits and the listed punctuation). Its flag is false, so the parser puts a
            // separator between this element and any element that follows.
            Add(result, "10", 1, 20, false, Gs1DataType.X);
            Add(result, "11", 6, 6, true, Gs1DataType.N);
            Add(result, "12", 6, 6, true, Gs1DataType.N);
            Add(result, "13", 6, 6, true, Gs1DataType.N);
            Add(result, "15", 6, 6, true, Gs1DataType.N);
            Add(result, "16", 6, 6, true, Gs1DataType.N);
            Add(result, "17", 6, 6, true, Gs1DataType.N);
            // "20" takes exactly two digits and has the flag set, like the other two-digit rows
            // above it.
            Add(result, "20", 2, 2, true, Gs1DataType.N);
            Add(result, "21", 1, 20, false, Gs1DataType.X);
            Add(result, "22", 1, 20, false, Gs1DataType.X);
            Add(result, "235", 1, 28, false, Gs1DataType.X);
            Add(result, "240", 1, 30, false, Gs1DataType.X);
            Add(result, "241", 1, 30, false, Gs1DataType.X);
            Add(result, "242", 1, 6, false, Gs1DataType.N);
            Add(result, "243", 1, 20, false, Gs1DataType.X);
            Add(result, "250", 1, 30, false, Gs1DataType.X);
            Add(result, "251", 1, 30, false, Gs1DataType.X);
            // Lengths need not start at 1: "253" demands at least 13 digits and allows up to 30,
            // so 12 digits fail with BarcodeErrorType.Length.
            Add(result, "253", 13, 30, false, Gs1DataType.N);
            Add(result, "254", 1, 20, false, Gs1DataType.X);
            Add(result, "255", 13, 25, false, Gs1DataType.N);
            // Raw lookup tries 4, then 3, then 2 characters. For text "30123", "3012" and "301"
            // are not keys, so "30" matches and its data is 1 to 8 digits.
            Add(result, "30", 1, 8, false, Gs1DataType.N);
            // This expands to six rows, "3100" through "3105", each requiring exactly six digits
            // with the flag set. The spans that follow repeat the pattern, each covering only the
            // final digits 0 to 5 of its block of ten.
            AddRange(result, "3100", "3105", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3110", "3115", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3120", "3125", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3130", "3135", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3140", "3145", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3150", "3155", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3160", "3165", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3200", "3205", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3210", "3215", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3220", "3225", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3230", "3235", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3240", "3245", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3250", "3255", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3260", "3265", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3270", "3275", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3280", "3285", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3290", "3295", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3300", "3305", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3310", "3315", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3320", "3325", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3330", "3335", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3340", "3345", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3350", "3355", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3360", "3365", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3370", "3375", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3400", "3405", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3410", "3415", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3420", "3425", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3430", "3435", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3440", "3445", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3450", "3455", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3460", "3465", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3470", "3475", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3480", "3485", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3490", "3495", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3500", "3505", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3510", "3515", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3520", "3525", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3530", "3535", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3540", "3545", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3550", "3555", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3560", "3565", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3570", "3575", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3600", "3605", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3610", "3615", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3620", "3625", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3630", "3635", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3640", "3645", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3650", "3655", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3660", "3665", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3670", "3675", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3680", "3685", 6, 6, true, Gs1DataType.N);
            AddRange(result, "3690", "3695", 6, 6, true, Gs1DataType.N);
            Add(result, "37", 1, 8, false, Gs1DataType.N);
            // These are ten rows, "3900" to "3909", each allowing 1 to 15 digits with the flag
            // false. The next span, "3910" to "3919", needs 4 to 18 digits instead.
            AddRange(result, "3900", "3909", 1, 15, false, Gs1DataType.N);
            AddRange(result, "3910", "3919", 4, 18, false, Gs1DataType.N);
            AddRange(result, "3920", "3929", 1, 15, false, Gs1DataType.N);
            AddRange(result, "3930", "3939", 4, 18, false, Gs1DataType.N);
            // This span has four rows, "3940" to "3943", each exactly four digits. The flag is
            // false even though the length is fixed, so a separator is still written when another
            // element follows.
            AddRange(result, "3940", "3943", 4, 4, false, Gs1DataType.N);
            AddRange(result, "3950", "3955", 6, 6, false, Gs1DataType.N);
            Add(result, "400", 1, 30, false, Gs1DataType.X);
            Add(result, "401", 1, 30, false, Gs1DataType.X);
            // "402" takes exactly 17 digits, yet its flag is false. In bracketed input the parser
            // writes a separator after it when another element follows, and in raw input it
            // requires a group separator there.
            Add(result, "402", 17, 17, false, Gs1DataType.N);
            Add(result, "403", 1, 30, false, Gs1DataType.X);
            // These are eight rows, "410" to "417", each exactly 13 digits with the flag set, so
            // in raw input no group separator may directly follow them.
            Add(result, "410", 13, 13, true, Gs1DataType.N);
            Add(result, "411", 13, 13, true, Gs1DataType.N);
            Add(result, "412", 13, 13, true, Gs1DataType.N);
            Add(result, "413", 13, 13, true, Gs1DataType.N);
            Add(result, "414", 13, 13, true, Gs1DataType.N);
            Add(result, "415", 13, 13, true, Gs1DataType.N);
            Add(result, "416", 13, 13, true, Gs1DataType.N);
            Add(result, "417", 13, 13, true, Gs1DataType.N);
            Add(result, "420", 1, 20, false, Gs1DataType.X);
            Add(result, "421", 4, 12, false, Gs1DataType.N);
            Add(result, "422", 3, 3, false, Gs1DataType.N);
            Add(result, "423", 3, 15, false, Gs1DataType.N);
            Add(result, "424", 3, 3, false, Gs1DataType.N);
            Add(result, "425", 3, 15, false, Gs1DataType.N);
            Add(result, "426", 3, 3, false, Gs1DataType.N);
            Add(result, "427", 1, 3, false, Gs1DataType.X);
            // Most rows in this block allow 1 to 35 or 1 to 70 characters, but a few fix short
            // lengths, such as "4307" at exactly 2 characters and "4321" at exactly one digit.
            Add(result, "4300", 1, 35, false, Gs1DataType.X);
            Add(result, "4301", 1, 35, false, Gs1DataType.X);
            Add(result, "4302", 1, 70, false, Gs1DataType.X);
            Add(result, "4303", 1, 70, false, Gs1DataType.X);
            Add(result, "4304", 1, 70, false, Gs1DataType.X);
            Add(result, "4305", 1, 70, false, Gs1DataType.X);
            Add(result, "4306", 1, 70, false, Gs1DataType.X);
            Add(result, "4307", 2, 2, false, Gs1DataType.X);
            Add(result, "4308", 1, 30, false, Gs1DataType.X);
            Add(result, "4309", 20, 20, false, Gs1DataType.N);
            Add(result, "4310", 1, 35, false, Gs1DataType.X);
            Add(result, "4311", 1, 35, false, Gs1DataType.X);
            Add(result, "4312", 1, 70, false, Gs1DataType.X);
            Add(result, "4313", 1, 70, false, Gs1DataType.X);
            Add(result, "4314", 1, 70, false, Gs1DataType.X);
            Add(result, "4315", 1, 70, false, Gs1DataType.X);
            Add(result, "4316", 1, 70, false, Gs1DataType.X);
            Add(result, "4317", 2, 2, false, Gs1DataType.X);
            Add(result, "4318", 1, 20, false, Gs1DataType.X);
            Add(result, "4319", 1, 30, false, Gs1DataType.X);
            Add(result, "4320", 1, 35, false, Gs1DataType.X);
            Add(result, "4321", 1, 1, false, Gs1DataType.N);
            Add(result, "4322", 1, 1, false, Gs1DataType.N);
            Add(result, "4323", 1, 1, false, Gs1DataType.N);
            Add(result, "4324", 10, 10, false, Gs1DataType.N);
            Add(result, "4325", 10, 10, false, Gs1DataType.N);
            Add(result, "4326", 6, 6, false, Gs1DataType.N);
            Add(result, "4330", 6, 7, false, Gs1DataType.N);
            Add(result, "4331", 6, 7, false, Gs1DataType.N);
            Add(result, "4332", 6, 7, false, Gs1DataType.N);
            Add(result, "4333", 6, 7, false, Gs1DataType.N);
            Add(result, "7001", 13, 13, false, Gs1DataType.N);
            Add(result, "7002", 1, 30, false, Gs1DataType.X);
            Add(result, "7003", 10, 10, false, Gs1DataType.N);
            Add(result, "7004", 1, 4, false, Gs1DataType.N);
            Add(result, "7005", 1, 12, false, Gs1DataType.X);
            Add(result, "7006", 6, 6, false, Gs1DataType.N);
            Add(result, "7007", 6, 12, false, Gs1DataType.N);
            Add(result, "7008", 1, 3, false, Gs1DataType.X);
            Add(result, "7009", 1, 10, false, Gs1DataType.X);
            Add(result, "7010", 1, 2, false, Gs1DataType.X);
            Add(result, "7011", 6, 10, false, Gs1DataType.N);
            Add(result, "7020", 1, 20, false, Gs1DataType.X);
            Add(result, "7021", 1, 20, false, Gs1DataType.X);
            Add(result, "7022", 1, 20, false, Gs1DataType.X);
            Add(result, "7023", 1, 30, false, Gs1DataType.X);
            // "7030" to "7039" are listed one by one with 4 to 30 digits each; an AddRange call
            // over the same span would give identical rows.
            Add(result, "7030", 4, 30, false, Gs1DataType.N);
            Add(result, "7031", 4, 30, false, Gs1DataType.N);
            Add(result, "7032", 4, 30, false, Gs1DataType.N);
            Add(result, "7033", 4, 30, false, Gs1DataType.N);
            Add(result, "7034", 4, 30, false, Gs1DataType.N);
            Add(result, "7035", 4, 30, false, Gs1DataType.N);
            Add(result, "7036", 4, 30, false, Gs1DataType.N);
            Add(result, "7037", 4, 30, false, Gs1DataType.N);
            Add(result, "7038", 4, 30, false, Gs1DataType.N);
            Add(result, "7039", 4, 30, false, Gs1DataType.N);
            Add(result, "7040", 4, 4, false, Gs1DataType.N);
            Add(result, "7041", 1, 4, false, Gs1DataType.X);
            // Three-digit codes sit between four-digit ones here. The order of this list has no
            // effect on lookup, because the dictionary is keyed by exact string.
            Add(result, "710", 1, 20, false, Gs1DataType.X);
            Add(result, "711", 1, 20, false, Gs1DataType.X);
            Add(result, "712", 1, 20, false, Gs1DataType.X);
            Add(result, "713", 1, 20, false, Gs1DataType.X);
            Add(result, "714", 1, 20, false, Gs1DataType.X);
            Add(result, "715", 1, 20, false, Gs1DataType.X);
            Add(result, "716", 1, 20, false, Gs1DataType.X);
            Add(result, "717", 1, 20, false, Gs1DataType.X);
            Add(result, "7230", 3, 30, false, Gs1DataType.X);
            Add(result, "7231", 3, 30, false, Gs1DataType.X);
            Add(result, "7232", 3, 30, false, Gs1DataType.X);
            Add(result, "7233", 3, 30, false, Gs1DataType.X);
            Add(result, "7234", 3, 30, false, Gs1DataType.X);
            Add(result, "7235", 3, 30, false, Gs1DataType.X);
            Add(result, "7236", 3, 30, false, Gs1DataType.X);
            Add(result, "7237", 3, 30, false, Gs1DataType.X);
            Add(result, "7238", 3, 30, false, Gs1DataType.X);
            Add(result, "7239", 3, 30, false, Gs1DataType.X);
            Add(result, "7240", 1, 20, false, Gs1DataType.X);
            Add(result, "7241", 2, 2, false, Gs1DataType.N);
            Add(result, "7242", 1, 25, false, Gs1DataType.X);
            Add(result, "7250", 8, 8, false, Gs1DataType.N);
            Add(result, "7251", 12, 12, false, Gs1DataType.N);
            Add(result, "7252", 1, 1, false, Gs1DataType.N);
            Add(result, "7253", 1, 40, false, Gs1DataType.X);
            Add(result, "7254", 1, 40, false, Gs1DataType.X);
            Add(result, "7255", 1, 10, false, Gs1DataType.X);
            Add(result, "7256", 1, 90, false, Gs1DataType.X);
            Add(result, "7257", 1, 70, false, Gs1DataType.X);
            Add(result, "7258", 3, 3, false, Gs1DataType.X);
            Add(result, "7259", 1, 40, false, Gs1DataType.X);
            Add(result, "8001", 14, 14, false, Gs1DataType.N);
            Add(result, "8002", 1, 20, false, Gs1DataType.X);
            Add(result, "8003", 14, 30, false, Gs1DataType.N);
            Add(result, "8004", 1, 30, false, Gs1DataType.X);
            Add(result, "8005", 6, 6, false, Gs1DataType.N);
            Add(result, "8006", 18, 18, false, Gs1DataType.N);
            Add(result, "8007", 1, 34, false, Gs1DataType.X);
            Add(result, "8008", 8, 12, false, Gs1DataType.N);
            Add(result, "8009", 1, 50, false, Gs1DataType.X);
            // "8010" is the only row using Gs1DataType.Y, which limits data to digits, uppercase
            // letters and '#', '-' and '/'.
            Add(result, "8010", 1, 30, false, Gs1DataType.Y);
            Add(result, "8011", 1, 12, false, Gs1DataType.N);
            Add(result, "8012", 1, 20, false, Gs1DataType.X);
            Add(result, "8013", 1, 25, false, Gs1DataType.X);
            Add(result, "8014", 1, 25, false, Gs1DataType.X);
            Add(result, "8017", 18, 18, false, Gs1DataType.N);
            Add(result, "8018", 18, 18, false, Gs1DataType.N);
            Add(result, "8019", 1, 10, false, Gs1DataType.N);
            Add(result, "8020", 1, 25, false, Gs1DataType.X);
            Add(result, "8026", 18, 18, false, Gs1DataType.N);
            // "8030" is the only row using Gs1DataType.Z, which allows digits, letters of both
            // cases, '-' and '_', up to 90 characters.
            Add(result, "8030", 1, 90, false, Gs1DataType.Z);
            Add(result, "8040", 15, 15, false, Gs1DataType.N);
            Add(result, "8041", 15, 15, false, Gs1DataType.N);
            Add(result, "8042", 32, 32, false, Gs1DataType.N);
            Add(result, "8043", 18, 20, false, Gs1DataType.N);
            Add(result, "8110", 1, 70, false, Gs1DataType.X);
            Add(result, "8111", 4, 4, false, Gs1DataType.N);
            Add(result, "8112", 1, 70, false, Gs1DataType.X);
            Add(result, "8200", 1, 70, false, Gs1DataType.X);
            Add(result, "90", 1, 30, false, Gs1DataType.X);
            // This produces nine two-digit rows, "91" to "99", with the D2 format. Together with
            // "90", every two-digit code from 90 up is present: "90" allows up to 30 characters
            // and the others up to 90.
            AddRange(result, "91", "99", 1, 90, false, Gs1DataType.X);

            return result;
        }

        /// <summary>
        /// Builds one Gs1ApplicationIdentifier whose value equals its key, so the code reported in
        /// a failure result is the same string that matched the lookup.
        /// </summary>
        private static void Add(IDictionary<string, Gs1ApplicationIdentifier> result, string value, int minimumLength, int maximumLength, bool hasPredefinedLength, Gs1DataType dataType)
        {
            // Dictionary.Add throws on a duplicate key rather than overwriting, so a repeated code
            // fails at type initialization instead of silently replacing the earlier rules.
            result.Add(value, new Gs1ApplicationIdentifier(value, minimumLength, maximumLength, hasPredefinedLength, dataType));
        }

        /// <summary>
        /// Both bounds must parse as integers, or int.Parse throws FormatException. The width of
        /// first sets the width of every generated key. If last is below first, no rows are added.
        /// </summary>
        private static void AddRange(IDictionary<string, Gs1ApplicationIdentifier> result, string first, string last, int minimumLength, int maximumLength, bool hasPredefinedLength, Gs1DataType dataType)
        {
            // A "D" format with a width pads with leading zeros. For first "3100" the format is
            // "D4", so 3100 prints as "3100"; for a span starting "0001", the value 1 would print
            // as "0001".
            var format = $"D{first.Length}";
            // The loop includes both bounds, so "3100" to "3105" runs i = 3100 through 3105 and
            // adds six rows.
            for (var i = int.Parse(first); i <= int.Parse(last); i++)
            {
                Add(result, i.ToString(format), minimumLength, maximumLength, hasPredefinedLength, dataType);
            }
        }
    }
}
