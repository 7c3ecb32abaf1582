/*
 * Contract for a 16-bit checksum over backup bytes and page count.
 */
namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    using System.Collections.Generic;

    public interface IRalsalorBackupChecksumCalculator
    {
        ushort Calculate(IEnumerable<byte> data, int pagesCount);
    }
}
