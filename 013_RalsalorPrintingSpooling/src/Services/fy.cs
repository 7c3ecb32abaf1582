using System.Globalization;

/// <summary>
/// Reads PrintServerWrapper's exception message by number. The class that held the encoded texts
/// is not in the sources, so no text is decoded: each call returns its number as text.
/// </summary>
internal static class fy
{
    internal static string bpj(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
