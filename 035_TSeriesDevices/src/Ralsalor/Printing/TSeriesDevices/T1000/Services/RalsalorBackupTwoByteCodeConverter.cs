/*
 * Rewrites a T1000 backup so it suits a T2000. The first 152 pages are flattened into one byte
 * list, and three 1618-byte blocks in that list are edited in place. The list is then cut back
 * into 32-byte pages. Each edit widens a 17-byte field into zero-led pairs without changing the
 * list length, so later offsets and the final page split stay aligned.
 */
namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core;
    using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

    /// <inheritdoc />
    public class RalsalorBackupTwoByteCodeConverter : IRalsalorBackupTwoByteCodeConverter
    {
        #region Constants

        private const int BlockNumber = 152;
        private const int BlockSize = 1618;
        private const int BlockCount = 3;
        private const int TwoByteCodeLength = 17;
        private const int CommandDataDataLength = 50;
        private const int PageLength = 32;
        private const int CommandDataDataOffset = 1;

        #endregion

        #region Implementation of IRalsalorBackupTwoByteCodeConverter

        /// <inheritdoc />
        public bool IsRequired(int sourceDeviceCode, int targetDeviceCode)
        {
            // Only a T1000 backup going to a T2000 needs this; every other pair, T1000 to T1000
            // included, is left untouched.
            return sourceDeviceCode == DeviceCode.T1000 && targetDeviceCode == DeviceCode.T2000;
        }

        /// <inheritdoc />
        public void Convert(IRalsalorBackup backup)
        {
            var copy = new List<byte>();
            for (var index = 0; index < BlockNumber; index++)
            {
                copy.AddRange(backup.Data[index]);
            }

            for (var blockIndex = 0; blockIndex < BlockCount; blockIndex++)
            {
                Convert(blockIndex, copy);
            }

            for (var index = 0; index < BlockNumber; index++)
            {
                // Every insert is paired with a removal, so the list keeps its length and page n
                // is again bytes n*32 to n*32+31.
                backup.Data[index] = copy.Skip(index * PageLength).Take(PageLength).ToArray();
            }
        }

        private static void Convert(int blockIndex, List<byte> copy)
        {
            var blockStart = blockIndex * BlockSize;

            // The field at the very start of each block is converted without checking its first
            // byte.
            ConvertCheckSumToTwoByteCode(copy, blockStart);

            for (var entryIndex = 0; entryIndex < CommandDataDataLength; entryIndex++)
            {
                ConvertCheckSumToTwoByteCode(copy, entryIndex, blockStart);
            }
        }

        private static void ConvertCheckSumToTwoByteCode(List<byte> copy, int entryIndex, int blockStart)
        {
            // Entry 0 of block 1 starts at 1618+19 = 1637. Entry 49 ends at blockStart+1603, still
            // inside the 1618-byte block. A field whose first byte is below 32 is skipped.
            var index = 18 + entryIndex * 32 + blockStart + CommandDataDataOffset;
            if (copy[index] < 32)
            {
                return;
            }

            ConvertCheckSumToTwoByteCode(copy, index);
        }

        private static void ConvertCheckSumToTwoByteCode(IList<byte> copy, int index)
        {
            // Steps run 0,2,...,16. Each zero insert shifts the field right, and the byte pushed
            // to index+17 is removed. So b0..b16 become 0,b0,0,b1,...,0,b7,0, and b8..b16 are
            // dropped.
            for (var firstIndex = 0; firstIndex < TwoByteCodeLength; firstIndex++, firstIndex++)
            {
                copy.Insert(index + firstIndex, 0);
                copy.RemoveAt(index + TwoByteCodeLength);
            }
        }

        #endregion
    }
}
