/// <summary>
/// Reads the strings this part keeps hidden (resource base name and keys, pane-group names, a
/// property name). The text behind each number is not available: the number is returned as text.
/// </summary>
internal static class y
{
    internal static string jt(int n)
    {
        return n.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
