/*
 * Contract that loads an IRalsalorBackup from a file given by name.
 */
namespace Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup
{
    public interface IRalsalorBackupReader
    {
        IRalsalorBackup Read(string fileName);
    }
}
