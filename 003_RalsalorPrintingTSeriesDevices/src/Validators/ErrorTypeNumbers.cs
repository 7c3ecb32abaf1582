namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    /// <summary>
    /// Icons (path geometry) of the T-series validation error types. Types that share an entry
    /// show the same icon and are told apart by their names.
    /// </summary>
    internal static class ErrorTypeNumbers
    {
        /// <summary>
        /// A warning triangle with an exclamation mark, 32 by 30.
        /// </summary>
        private const string WarningTriangle = "M16,0L32,30 0,30z M15,10L17,10 17,21 15,21z M15,24L17,24 17,27 15,27z";

        /// <summary>
        /// A text line with a cross over it, 32 by 32.
        /// </summary>
        private const string CrossedText = "M0,4L32,4 32,8 0,8z M0,14L32,14 32,18 0,18z M4,22L8,22 16,28 24,22 28,22 18,30 28,38 24,38 16,32 8,38 4,38 14,30z";

        public const string UnsupportedFontErrorNumber = WarningTriangle;
        public const string UnsupportedMarginErrorNumber = WarningTriangle;
        public const string UnsupportedWidthErrorNumber = WarningTriangle;
        public const string TooSmallSymbolErrorNumber = WarningTriangle;
        public const string TooBigFontForLinesMarkerErrorNumber = WarningTriangle;
        public const string TooLongLineForVerticalHorizontalErrorNumber = WarningTriangle;
        public const string UnsupportedSpacingForVerticalHorizontalErrorNumber = WarningTriangle;
        public const string CyrilicNotSupportedErrorNumber = CrossedText;
        public const string CzechNotSupportedErrorNumber = CrossedText;
        public const string UnsupportedCharacter = CrossedText;
    }
}
