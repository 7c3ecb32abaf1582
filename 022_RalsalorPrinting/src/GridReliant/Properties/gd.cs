using System.Globalization;

/// <summary>
/// Reads the Resources class's resource base name and keys by number. The class that held the
/// encoded texts is not in the sources, so no text is decoded: each call returns its number as
/// text.
/// </summary>
internal static class gd
{
    internal static string bxf(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
