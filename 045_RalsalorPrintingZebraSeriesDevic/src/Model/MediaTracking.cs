namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    /// <summary>
    /// Media tracking types.
    /// </summary>
    public enum MediaTracking
    {
        /// <summary>
        /// None.
        /// </summary>
        N = 'N',

        /// <summary>
        /// Web sensing.
        /// </summary>
        Y = 'Y',

        /// <summary>
        /// Notch sensing.
        /// </summary>
        W = 'W',

        /// <summary>
        /// Marker sensing.
        /// </summary>
        M = 'M',

        /// <summary>
        /// Automatic detection.
        /// </summary>
        A = 'A',
    }
}
