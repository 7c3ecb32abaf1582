namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    /// <summary>
    /// Named members hold the character of their print mode letter. None is zero and matches no
    /// letter, so a default value never maps to a mode.
    /// </summary>
    public enum PrintMode
    {
        /// <summary>
        /// Peel-off
        /// </summary>
        P = 'P',
        /// <summary>
        /// Rewind
        /// </summary>
        R = 'R',
        /// <summary>
        /// Tear-off
        /// </summary>
        T = 'T',
        /// <summary>
        ///Applicator
        /// </summary>
        A = 'A',
        /// <summary>
        /// Cutter
        /// </summary>
        C = 'C',
        /// <summary>
        /// Delayed-Cutter
        /// </summary>
        D = 'D',
        /// <summary>
        /// Linerless
        /// </summary>
        F = 'F',
        // Default
        None = 0
    }
}
