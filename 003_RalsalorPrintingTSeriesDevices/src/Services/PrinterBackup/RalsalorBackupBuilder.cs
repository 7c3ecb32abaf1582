/*
 * Assembles a printer backup image in memory from page responses. Call Initialize with the device
 * code, page count, page size and version, then AddPage once for each page response, then Build.
 * Build prepends the subclass's Header and a 21-byte little-endian header that holds a checksum
 * over the collected pages. Initialize clears any earlier pages, so one builder can be reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup
{
   public abstract class RalsalorBackupBuilder : IRalsalorBackupBuilder
   {
      private int _pageCount;
      private int _pageSize;
      private int _version;
      private readonly List<byte> _data = new List<byte>();
      private int _deviceCode;
      private const int HeaderDataSize = 8;
      private const int HeaderSize = 21;
      private readonly IRalsalorBackupChecksumCalculator  _checksumCalculator;

      protected RalsalorBackupBuilder(IRalsalorBackupChecksumCalculator backupChecksumCalculator)
      {
         _checksumCalculator = backupChecksumCalculator;
      }

      public void Initialize(int deviceCode, int pageCount, int pageSize, int version)
      {
         _data.Clear();
         _deviceCode = deviceCode;
         _pageCount = pageCount;
         _pageSize = pageSize;
         _version = version;
      }

      public abstract bool IsSupported(int deviceId, int deviceCode);

      /// <summary>
      /// By default a response has a 5-byte header, with the page number in bytes 3 and 4.
      /// </summary>
      public virtual void AddPage(byte[] response)
      {
         AddPageInternal(response, 5);
      }

      protected abstract byte[] Header { get; }

      protected void AddPageInternal(byte[] response, int headerLength)
      {
         // The bytes from index 3 up to headerLength hold the page number, big-endian. They are
         // left-padded to four bytes and reversed on little-endian machines so that BitConverter
         // reads them as big-endian. Example: headerLength 5 with bytes 0x01, 0x02 gives 00 00 01
         // 02, which is page 258.
         var pageNumberData = response.Skip(3).Take(headerLength - 3).ToList();

         while (pageNumberData.Count < 4)
         {
            pageNumberData.Insert(0, 0);
         }

         if (BitConverter.IsLittleEndian)
         {
            pageNumberData.Reverse();
         }

         int pageNumber = BitConverter.ToInt32(pageNumberData.ToArray(), 0);
         var contentData = response.Skip(headerLength);
         // Each page gets an 8-byte little-endian header: total length (page size plus 8) in two
         // bytes, page number in four, and page size in two. The content follows unchanged.
         var totalLength = _pageSize + HeaderDataSize;
         _data.Add((byte)totalLength);
         _data.Add((byte)(totalLength >> 8));
         _data.Add((byte)pageNumber);
         _data.Add((byte)(pageNumber >> 8));
         _data.Add((byte)(pageNumber >> 16));
         _data.Add((byte)(pageNumber >> 24));
         _data.Add((byte)_pageSize);
         _data.Add((byte)(_pageSize >> 8));
         _data.AddRange(contentData);
      }

      public byte[] Build()
      {
         var checksum = _checksumCalculator.Calculate(_data, _pageCount);
         // Example: a page size of 256 and 4 pages give 21 + 264 * 4 = 1077 bytes.
         var memorySize = HeaderSize + (HeaderDataSize + _pageSize) * _pageCount;
         // The 21 bytes are laid out as memory size (4), version (2), a zero, checksum (2), device
         // code (4), four zeros, and page count (4).
         var data = new List<byte>
                       {
                          (byte)memorySize,
                          (byte)(memorySize >> 8),
                          (byte)(memorySize >> 16),
                          (byte)(memorySize >> 24),
                          (byte)_version,
                          (byte)(_version >> 8),
                          0,
                          (byte)checksum,
                          (byte)(checksum >> 8),
                          (byte)_deviceCode,
                          (byte)(_deviceCode >> 8),
                          (byte)(_deviceCode >> 16),
                          (byte)(_deviceCode >> 24),
                          0,
                          0,
                          0,
                          0,
                          (byte)_pageCount,
                          (byte)(_pageCount >> 8),
                          (byte)(_pageCount >> 16),
                          (byte)(_pageCount >> 24)
                       };
         data.InsertRange(0, Header);

         data.AddRange(_data);

         return data.ToArray();
      }
   }
}
