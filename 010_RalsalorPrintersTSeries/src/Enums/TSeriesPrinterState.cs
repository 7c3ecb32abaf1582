/*
 * Warming equals 2 because it follows the alias, which shares Printing's value of 1.
 */
namespace Ralsalor.Printers.TSeries.Enums
{
    public enum TSeriesPrinterState
    {
        Standby,
        Printing,
        PrinterIsExecutingPrintingTask = Printing,
        Warming
    }
}
