/// <summary>
/// Reads the licence record held in the first characters of an activation key.
/// </summary>
internal interface IEntryTextConverter
{
    LicenseRecord ParseEntry(string entry);
}
