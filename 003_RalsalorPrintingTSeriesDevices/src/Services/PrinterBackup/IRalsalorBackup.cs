/*
 * Read-only backup contents: a device code, a validity flag, and data as an array of byte arrays.
 */
namespace Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup
{
    public interface IRalsalorBackup
    {
        int DeviceCode { get; }
        bool IsValid { get; }
        byte[][] Data { get; }
    }
}
