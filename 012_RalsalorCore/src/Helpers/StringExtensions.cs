namespace Ralsalor.Core.Helpers
{
    public static class StringExtensions
    {
        public static string ToHttps(this string value)
        {
            if (value.StartsWith("http://"))
                return "https://" + value.Substring("http://".Length);
            // Any value that already starts with "https" is returned unchanged, whatever follows
            // those letters.
            if (!value.StartsWith("https"))
                return "https://" + value;

            return value;
        }
    }
}
