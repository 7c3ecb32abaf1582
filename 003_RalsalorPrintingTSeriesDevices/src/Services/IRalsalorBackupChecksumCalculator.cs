/*
 * Contract computing a 16-bit checksum over backup bytes, with the page count as a separate input.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IRalsalorBackupChecksumCalculator
    {
        ushort Calculate(IEnumerable<byte> data, int pagesCount);
    }
}
