/*
 * Computes a CRC-16 over the page count followed by the backup data. The count is first laid out
 * as four little-endian bytes. Every byte is then shifted in most-significant-bit first with
 * polynomial 0x1021, starting from 0xFFFF with no final XOR, which are the CRC-16/CCITT-FALSE
 * parameters. The builder calls it both when writing a file and when validating one, so both sides
 * must pass the same page count.
 */
namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    using System.Collections.Generic;
    using Ralsalor.Printing.TSeriesDevices.Services;

    public class T2000BackupChecksumCalculator : IRalsalorBackupChecksumCalculator
    {
        public ushort Calculate(IEnumerable<byte> data, int pagesCount)
        {
            var bytes = new List<byte>
                            {
                                (byte)pagesCount,
                                (byte)(pagesCount >> 8),
                                (byte)(pagesCount >> 16),
                                (byte)(pagesCount >> 24),
                            };
            bytes.AddRange(data);

            ushort sum = 0xFFFF;
            foreach (var b in bytes)
            {
                sum ^= (ushort)(b << 8);
                for (int i = 0; i < 8; ++i)
                {
                    if ((sum & 0x8000) != 0)
                    {
                        sum <<= 1;
                        sum ^= 0x1021;
                    }
                    else
                    {
                        sum <<= 1;
                    }
                }
            }

            return sum;
        }
    }
}
