namespace Ralsalor.CompositePresentation
{
    /// <summary>
    /// Run arguments the start reads and the culture the update manifest falls back to.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// Run argument whose following argument is written to the log.
        /// </summary>
        public const string DebugArgumentKey = "-debug";

        /// <summary>
        /// Log text put before the message given after the debug argument.
        /// </summary>
        public const string DebugInformationMessageKey = "Debug argument: ";

        /// <summary>
        /// Culture of the update manifest line used when none is given for the installed culture.
        /// </summary>
        public const string TechnicalCultureName = "en-US";
    }
}
