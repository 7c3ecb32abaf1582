namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    ///     Defines shared resources colors codes names
    /// </summary>
    /// <remarks>
    ///     Constants should be used in Base, Specialized and Common libraries wherever there is a need to ensure the same style
    /// </remarks>
    public static class ColorCodes
    {
        /// <summary>
        /// Values are ARGB hex strings whose first two digits are alpha. Transparent has alpha 00
        /// and every other entry FF.
        /// </summary>
        public static string Black { get; } = "#FF000000";

        public static string White { get; } = "#FFFFFFFF";

        public static string Transparent { get; } = "#00000000";

        public static string Ral9011 { get; } = "#FF1C1C1C";

        public static string Ral8015 { get; } = "#FF633A34";

        public static string Ral3018 { get; } = "#FFD53032";

        public static string Ral2004 { get; } = "#FFF44611";

        public static string Ral1021 { get; } = "#FFF3DA0B";

        public static string Ral6001 { get; } = "#FF287233";

        public static string Ral5010 { get; } = "#FF0E294B";

        /// <summary>
        /// Ral5012 uses lowercase hex digits, unlike the others, so exact string matching against
        /// these values must ignore case.
        /// </summary>
        public static string Ral5012 { get; } = "#FF0089b6";

        public static string Ral4006 { get; } = "#FFA03472";

        public static string Ral7005 { get; } = "#FF646B63";

        /// <summary>
        /// Ral9010 has the same value as White, so the two compare equal.
        /// </summary>
        public static string Ral9010 { get; } = "#FFFFFFFF";
    }
}
