namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    /// <summary>
    /// Determines BackFeed mode for printer.
    /// </summary>
    public enum BackFeed
    {
        /// <summary>
        /// Device BackFeed.
        /// </summary>
        A = 0,

        /// <summary>
        /// Host BackFeed.
        /// </summary>
        B = 1,

        /// <summary>
        /// BackFeed turned OFF.
        /// </summary>
        N = 2,

        /// <summary>
        /// Backfeed turned ON.
        /// </summary>
        O = 3,

        /// <summary>
        /// 10% BackFeed.
        /// </summary>
        Percentage10 = 10,

        /// <summary>
        /// 20% BackFeed.
        /// </summary>
        Percentage20 = 20,

        /// <summary>
        /// 30% BackFeed.
        /// </summary>
        Percentage30 = 30,

        /// <summary>
        /// 40% BackFeed.
        /// </summary>
        Percentage40 = 40,

        /// <summary>
        /// 50% BackFeed.
        /// </summary>
        Percentage50 = 50,

        /// <summary>
        /// 60% BackFeed.
        /// </summary>
        Percentage60 = 60,

        /// <summary>
        /// 70% BackFeed.
        /// </summary>
        Percentage70 = 70,

        /// <summary>
        /// 80% BackFeed.
        /// </summary>
        Percentage80 = 80,

        /// <summary>
        /// 90% BackFeed.
        /// </summary>
        Percentage90 = 90
    }
}
