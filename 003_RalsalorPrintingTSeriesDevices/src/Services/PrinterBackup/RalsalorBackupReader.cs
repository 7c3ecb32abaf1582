/*
 * Reads a backup file and turns it into a RalsalorBackup. It returns the shared Invalid instance
 * when the file is too short, the page count is out of range, or the stored checksum does not
 * match. The offsets match the builder's layout when its Header is 8 bytes: checksum at 15 and 16,
 * device code at 17, page count at 25 to 28, and pages from 29.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup
{
   public class RalsalorBackupReader : IRalsalorBackupReader
   {
      private const int HeaderDataSize = 8;
      private const int HeaderSize = 21;
      private const int PageHeaderSize = 8;
      private readonly IFileWrapper _fileWrapper;
      private readonly IRalsalorBackupChecksumCalculator _backupChecksumCalculator;

      public RalsalorBackupReader(IFileWrapper fileWrapper, IRalsalorBackupChecksumCalculator backupChecksumCalculator)
      {
         _fileWrapper = fileWrapper;
         _backupChecksumCalculator = backupChecksumCalculator;
      }

      public IRalsalorBackup Read(string fileName)
      {
         var fileContent = _fileWrapper.ReadAllBytes(fileName);

         if (fileContent.Length < HeaderSize + HeaderDataSize)
         {
            return RalsalorBackup.Invalid;
         }

         int numberOfPages = fileContent[HeaderSize + 4] + (fileContent[HeaderSize + 5] << 8) +
                             (fileContent[HeaderSize + 6] << 16) + (fileContent[HeaderSize + 7] << 24);

         // Every page must have room for at least its 8-byte page header. A count that overflows
         // to a negative number is also rejected here.
         if (numberOfPages <= 0 ||
             numberOfPages > (fileContent.Length - (HeaderDataSize + HeaderSize)) / PageHeaderSize)
         {
            return RalsalorBackup.Invalid;
         }

         if (!IsChecksumValid(fileContent, numberOfPages))
         {
            return RalsalorBackup.Invalid;
         }

         var data = new byte[numberOfPages][];

         // The page size is worked out from the file length and includes the page header. Example:
         // 1085 bytes with 4 pages give (1085 - 29) / 4 = 264, which leaves 256 content bytes per
         // page.
         int pageSize = (fileContent.Length - (HeaderDataSize + HeaderSize)) / numberOfPages;

         for (var i = 0; i < data.Length; i++)
         {
            var dataPageStart = HeaderSize + HeaderDataSize;
            dataPageStart += pageSize * i;
            data[i] = fileContent.Skip(dataPageStart + PageHeaderSize).Take(pageSize - PageHeaderSize).ToArray();
         }

         // Only the low byte of the stored device code is used.
         return new RalsalorBackup(fileContent[17], data);
      }

      private bool IsChecksumValid(IReadOnlyList<byte> fileContent, int numberOfPages)
      {
         var dataArray = fileContent.Skip(HeaderSize + HeaderDataSize);
         ushort checksum = _backupChecksumCalculator.Calculate(dataArray, numberOfPages);
         byte highByte = (byte)(checksum >> 8);
         byte lowByte = (byte)checksum;
         return fileContent[HeaderSize - 6] == lowByte && fileContent[HeaderSize - 5] == highByte;
      }
   }
}
