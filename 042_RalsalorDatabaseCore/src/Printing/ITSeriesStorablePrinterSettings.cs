/*
 * Adds a decimal print length adjustment and a nullable adjustment mode to storable settings.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface ITSeriesStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal PrintLengthAdjustment { get; set; }
        int? LengthAdjustmentMode { get; set; }
    }
}
