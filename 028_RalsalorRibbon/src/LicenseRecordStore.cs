using System;
using System.Globalization;

/// <summary>
/// Reads the four-character head of an activation key: two character pairs of the Ralsalor ID
/// alphabet (EncodingTables), each pair a 10-bit value, give a 20-bit count of days since
/// 1 January 2000, the day the licence stops. A head with other characters gives a record that
/// stopped at DateTime.MinValue.
/// </summary>
internal class LicenseRecordStore : IEntryTextConverter
{
    private const int EntryLength = 4;

    private static readonly DateTime DayZero = new DateTime(2000, 1, 1);

    public LicenseRecord ParseEntry(string entry)
    {
        var text = entry.ToUpper(CultureInfo.InvariantCulture);
        if (text.Length != EntryLength)
        {
            return new LicenseRecord(DateTime.MinValue);
        }

        var days = 0;
        for (var i = 0; i < EntryLength; i += 2)
        {
            if (!EncodingTables.CharValues.TryGetValue(text[i], out var high) ||
                !EncodingTables.CharValues.TryGetValue(text[i + 1], out var low))
            {
                return new LicenseRecord(DateTime.MinValue);
            }

            days = days << 10 | (high * EncodingTables.Alphabet.Count + low);
        }

        return new LicenseRecord(DayZero.AddDays(days));
    }
}
