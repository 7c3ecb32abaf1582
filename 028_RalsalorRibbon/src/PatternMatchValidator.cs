/*
 * Accepts a string only if a pattern loaded from resources matches all of it at exactly 348
 * characters, then has the marker command service verify the rest against the expected value.
 */
using System.Text.RegularExpressions;

internal class PatternMatchValidator : IEqualityChecker
{
    private readonly IMarkerCommandService commandService;

    private readonly Regex pattern = new Regex(ResourceStrings.GetString(4941));

    private const int ExpectedLength = 348;

    public PatternMatchValidator(IMarkerCommandService service)
    {
        commandService = service;

    }

    public bool AreEqual(object value, object expected)
    {
        string text = (string)value;

        Match match = pattern.Match(text);

        // A match as long as the text must start at 0, so it covers the whole string.
        if (!match.Success || match.Length != text.Length || match.Length != 348)
        {
            return false;
        }

        // The first four characters are left out of verification.
        string method = text.Substring(4);

        return commandService.Verify(method, (string)expected);

    }
}
