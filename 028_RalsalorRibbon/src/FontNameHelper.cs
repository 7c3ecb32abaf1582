/// <summary>
/// Holds the characters a licence serial may contain besides digits (SerialToken). The class that
/// held the text is not in the sources and the text is not decoded: the member returns its own
/// name.
/// </summary>
internal static class FontNameHelper
{
    internal static string EansnetOcr15Pt => nameof(EansnetOcr15Pt);
}
