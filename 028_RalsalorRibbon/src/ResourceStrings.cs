using System.Globalization;

/// <summary>
/// Reads the resource base name, the resource keys and the licence key pattern by number. The
/// class that held the encoded texts is not in the sources, so no text is decoded: each call
/// returns its number as text.
/// </summary>
internal static class ResourceStrings
{
    internal static string Get(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    internal static string GetString(int id)
    {
        return Get(id);
    }

    internal static string bnq(int id)
    {
        return Get(id);
    }
}
