namespace Ralsalor.Printers.TSeries.Enums
{
    public enum TSeriesPrinterState
    {
        Standby,
        Printing,
        Warming
    }
}
