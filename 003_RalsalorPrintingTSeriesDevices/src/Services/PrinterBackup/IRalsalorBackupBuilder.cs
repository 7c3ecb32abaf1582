/*
 * Builder contract: Initialize takes the device code and page layout, AddPage takes response
 * bytes, and Build returns a byte array.
 */
namespace Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup
{
    public interface IRalsalorBackupBuilder
    {
        bool IsSupported(int deviceId, int deviceCode);
        void Initialize(int deviceCode, int pageCount, int pageSize, int version);
        void AddPage(byte[] response);
        byte[] Build();
    }
}
