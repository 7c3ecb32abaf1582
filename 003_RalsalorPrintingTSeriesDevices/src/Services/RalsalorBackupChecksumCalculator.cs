/*
 * Computes a 16-bit CRC over the page count followed by the data, using polynomial 0x1021, start
 * value 0xFFFF and most-significant-bit-first processing with no final XOR.
 */
using System.Collections.Generic;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public  class RalsalorBackupChecksumCalculator : IRalsalorBackupChecksumCalculator
    {
        public ushort Calculate(IEnumerable<byte> data, int pagesCount)
        {
            // The page count goes first as four little-endian bytes, so 258 pages gives 02 01 00
            // 00.
            var bytes = new List<byte>
                {
                    (byte) pagesCount,
                    (byte) (pagesCount >> 8),
                    (byte) (pagesCount >> 16),
                    (byte) (pagesCount >> 24)
                };
            bytes.AddRange(data);
            ushort crc = 0xFFFF;
            foreach (byte b in bytes)
            {
                // The byte enters the high half; then each of eight shifts applies the polynomial
                // when the top bit was set.
                crc = (ushort)(crc ^ (b << 8));
                for (int i = 0; i < 8; i++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc <<= 1;
                        crc ^= 0x1021;
                    }
                    else
                    {
                        crc <<= 1;
                    }
                }
            }
            return crc;
        }
    }
}
