/*
 * Builds and parses the T2000 backup file. Pages read from the device collect in one byte list,
 * each behind an 8-byte page header, and Build puts a 29-byte main header in front holding
 * signature, size, version, checksum, device code and page count. For a restore, Validate checks
 * an existing file against the values set by Initialize and loads its page area into the same
 * list, after which GetPage slices pages out at fixed offsets. Initialize must be called first in
 * either direction, because it clears the list and sets the size and identity values that every
 * other method relies on.
 */
namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core.Helpers;
    using Ralsalor.Printing.TSeriesDevices.Services;

    public class T2000PrinterBackupBuilder : IRalsalorPrinterBackupBuilder
    {
        /// <summary>
        /// Holds the page area of the file: page headers and page data in order, without the main
        /// header. AddPage or Validate fills it, and Build checksums it.
        /// </summary>
        private readonly IList<byte> backupBytes;
        private readonly IRalsalorBackupChecksumCalculator calculator;

        // Header sizes in bytes
        private const int FilePageHeaderSize = 8;
        /// <summary>
        /// This value excludes the 8-byte signature, so the full header is 21 + 8 = 29 bytes. That
        /// is why the 21 + FilePageHeaderSize offsets below point at the first page.
        /// </summary>
        private const int MainHeaderSize = 21;
        private const int PageHeaderSize = 8;

        public T2000PrinterBackupBuilder(IRalsalorBackupChecksumCalculator backupChecksumCalculator)
        {
            this.backupBytes = new List<byte>();
            this.calculator = backupChecksumCalculator;
        }

        public int PagesCount { get; private set; }

        public int PageSize { get; private set; }

        public int Version { get; private set; }

        public int DeviceCode { get; private set; }

        public void Initialize(int deviceCode, int pageCount, int pageSize, int version)
        {
            this.backupBytes.Clear();

            this.DeviceCode = deviceCode;
            this.PagesCount = pageCount;
            this.PageSize = pageSize;
            this.Version = version;
        }

        public void AddPage(byte[] response)
        {
            // The page id is read big-endian from reply bytes 3 and 4, and page data starts at
            // byte 5. For bytes 0x01 and 0x02 the id is 258, which is written below little-endian
            // as 02 01 00 00.
            var pageId = (response[3] << 8) + response[4];
            var pageBytes = response.Skip(5);
            // The length field covers the page data plus the header's own 8 bytes. With a 256-byte
            // page it is 264, stored as 08 01.
            var headerLength = this.PageSize + FilePageHeaderSize;

            this.backupBytes.Add((byte)headerLength);
            this.backupBytes.Add((byte)(headerLength >> 8));
            this.backupBytes.Add((byte)pageId);
            this.backupBytes.Add((byte)(pageId >> 8));
            this.backupBytes.Add((byte)(pageId >> 16));
            this.backupBytes.Add((byte)(pageId >> 24));
            this.backupBytes.Add((byte)this.PageSize);
            this.backupBytes.Add((byte)(this.PageSize >> 8));

            // All bytes after index 5 are appended. GetPage and the size check assume this is
            // exactly PageSize bytes per page.
            this.backupBytes.AddRange(pageBytes);
        }

        // Each page is preceded by an 8 byte header:
        // length: 2 bytes (page size + header size)
        // id: 4 bytes
        // page size: 2 bytes
        public byte[] GetPage(int pageNumber)
        {
            // Each entry takes PageSize + 8 bytes, and its data follows its header. With PageSize
            // 256, page 2 starts at 2 * 264 + 8 = 536.
            var startPosition = pageNumber * (this.PageSize + FilePageHeaderSize) + FilePageHeaderSize;

            return this.backupBytes
                          .Skip(startPosition)
                          .Take(this.PageSize)
                          .ToArray();
        }

        // The header has the following structure:
        // {
        //      signature, // 8 bytes: 0x12 0x6b 0xff "PT20\n"
        //      size, // The total number of bytes in the file excluding the first 8 bytes
        //      version, // 2 bytes
        //      reserved, // currently ignored
        //      CRC,    // the CRC of the pages count and all page data
        //      code, // the printer device code
        //      reserved, // 4 bytes
        //      nb_pages // the number of pages in the file
        // }
        public bool Validate(byte[] input)
        {
            // The checks run in this order: signature and version, then size, then device code,
            // then the checksum over all page data.
            if (!this.ValidateMainHeader(input))
            {
                return false;
            }

            if (!this.ValidateSize(input))
            {
                return false;
            }

            // All four device code bytes written by Build are compared.
            if ((input[17] | (input[18] << 8) | (input[19] << 16) | (input[20] << 24)) != this.DeviceCode)
            {
                return false;
            }

            if (!this.ValidateCheckSum(input))
            {
                return false;
            }

            // Pages are appended rather than replacing what is there, so the list must have been
            // emptied by Initialize. When any check fails, the list is left unchanged.
            this.backupBytes.AddRange(input.Skip(21 + FilePageHeaderSize));
            return true;
        }

        private bool ValidateCheckSum(byte[] input)
        {
            // The checksum covers the page count taken from Initialize plus every byte after the
            // 29-byte header, the same input that Build uses.
            var dataBytes = input.Skip(21 + FilePageHeaderSize);
            var calculatedCrc = this.calculator.Calculate(dataBytes, this.PagesCount);
            var upperByte = (byte)(calculatedCrc >> 8);
            var lowerByte = (byte)calculatedCrc;

            // The checksum is stored low byte first at offsets 15 and 16.
            return input[15] == lowerByte && input[16] == upperByte;
        }

        private bool ValidateSize(byte[] input)
        {
            // With PageSize 256 and 4 pages, totalSize is 21 + 264 * 4 = 1077. The file must then
            // be 1085 bytes long, and its size field at offsets 8 to 11 must hold 1077.
            var totalSize = MainHeaderSize + (FilePageHeaderSize + this.PageSize) * this.PagesCount;

            var actualSize = input[8] | (input[9] << 8) | (input[10] << 16) | (input[11] << 24);
            return input.Length == totalSize + FilePageHeaderSize && actualSize == totalSize;
        }

        private bool ValidateMainHeader(byte[] input)
        {
            // The version is read little-endian from offsets 12 and 13. The other bytes compared
            // here are the fixed signature that Build writes.
            return input[12] == this.Version
                   && input[13] == this.Version >> 8
                   && input[0] == 0x12
                   && input[1] == 0x6b
                   && input[2] == 0xff
                   && input[3] == 0x50
                   && input[4] == 0x54
                   && input[5] == 0x32
                   && input[6] == 0x30
                   && input[7] == 0x0a;
        }

        public byte[] Build()
        {
            // The checksum is computed over the page area alone, before the header exists, so
            // header bytes never take part in it.
            var crc = this.calculator.Calculate(this.backupBytes, this.PagesCount);
            // The size comes from PagesCount and PageSize, not from the bytes actually added. It
            // matches the file length only when every page was added with exactly PageSize bytes.
            var totalSize = MainHeaderSize + (FilePageHeaderSize + this.PageSize) * this.PagesCount;

            var header = new List<byte>
                             {
                                 0x12, 0x6b, // signature
                                 0xff,
                                 0x50, 0x54, 0x32, 0x30, 0x0a, // PT20\n

                                 // size of the file excluding the first 8 bytes
                                 (byte)totalSize,
                                 (byte)(totalSize >> 8),
                                 (byte)(totalSize >> 16),
                                 (byte)(totalSize >> 24),

                                 // version
                                 (byte)this.Version,
                                 (byte)(this.Version >> 8),

                                 // reserved
                                 0x00,

                                 // current crc
                                 (byte)crc,
                                 (byte)(crc >> 8),

                                 // target code
                                 (byte)this.DeviceCode,
                                 (byte)(this.DeviceCode >> 8),
                                 (byte)(this.DeviceCode >> 16),
                                 (byte)(this.DeviceCode >> 24),

                                 // reserved
                                 0x00,
                                 0x00,
                                 0x00,
                                 0x00,

                                 // pages count
                                 (byte)this.PagesCount,
                                 (byte)(this.PagesCount >> 8),
                                 (byte)(this.PagesCount >> 16),
                                 (byte)(this.PagesCount >> 24)
                             };

            // The page area follows directly after the 29 header bytes, which is where Validate
            // and GetPage expect it.
            header.AddRange(this.backupBytes);
            return header.ToArray();
        }
    }
}
