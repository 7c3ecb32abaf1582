using System.Globalization;

/// <summary>
/// Reads log messages by number. The class that held the encoded texts is not in the sources, so
/// no text is decoded: each call returns its number as text.
/// </summary>
internal static class LogMessages
{
    internal static string pn(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
