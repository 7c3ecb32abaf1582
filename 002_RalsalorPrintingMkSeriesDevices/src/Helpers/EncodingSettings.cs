namespace Ralsalor.Printing.MkSeriesDevices.Helpers
{
    /// <summary>
    /// Label size command values of DEK media.
    /// </summary>
    public static class EncodingSettings
    {
        /// <summary>
        /// The sensor DEK media is detected with: the gap between labels.
        /// </summary>
        public const string RadixResolution = "RIBBON_GAP";
    }
}
