/*
 * Holds the T-series length adjustment; LengthAdjustmentMode stays null until it is set.
 */
namespace Ralsalor.Database.Core.Printing
{
    public class TSeriesStorablePrinterSettings : ITSeriesStorablePrinterSettings
    {
        public decimal PrintLengthAdjustment { get; set; }
        public int? LengthAdjustmentMode { get; set; }
    }
}
