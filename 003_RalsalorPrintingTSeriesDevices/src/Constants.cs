namespace Ralsalor.Printing.TSeriesDevices
{
    /// <summary>
    /// Values the T-series device checks compare with.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The country code a T2000 of this region reports in its system information (ESC a).
        /// </summary>
        public const string RomCountryCode = "HT";
    }
}
