/*
 * Builds the T1000's ESC-prefixed byte commands and decodes its status and error replies for the
 * shared T-series service. Each builder returns a new array or list and keeps no state between
 * calls. The only instance state is the symbol converter set in the constructor. Media codes reach
 * the printer as two ASCII digits through MediaMap. Multi-byte numbers such as page ids and the
 * print length are written high byte first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Norbeza.Core.Components.Enums;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printers.TSeries.Services;

namespace Ralsalor.Printers.T1000.Services
{
    public class PrinterNativeCommandsService : PrinterNativeCommandsServiceBase, IPrinterNativeCommandsService
    {
        /// <summary>
        /// Transparent media is first remapped to the PHM codes. PHZF is replaced before PHZ, so
        /// "PHZF20024" becomes "PHM20024" and not "PHMF20024". The lookup throws
        /// KeyNotFoundException for a code missing from MediaMap. The id is sent as two ASCII
        /// digits, e.g. "PHZ20032" with isTransparent gives "PHM20032", then 21, then '2','1'
        /// (0x32,0x31).
        /// </summary>
        protected override byte[] MediaCodeToPrinterMediaId(string mediaCode, bool isTransparent)
        {
            if (isTransparent)
            {
                mediaCode = mediaCode.Replace("PHZF", "PHM").Replace("PHZ", "PHM").Replace("PNF", "PHM");
            }

            var bytes = MediaMap[mediaCode].ToString("00", CultureInfo.InvariantCulture).ToCharArray();
            return new[]
            {
                (byte) bytes[0],
                (byte) bytes[1]
            };
        }

        /// <summary>
        /// Several media codes share one printer id, e.g. PHZ2…, PHZ3…, PHZ3UL…, HS2… and PNF… of
        /// the same size all map to 30–33.
        /// </summary>
        private static readonly IDictionary<string, int> MediaMap = new Dictionary<string, int>
        {
            { "PO-01", 0 },
            { "PO-02", 1 },
            { "PO-03", 2 },
            { "PO-04", 3 },
            { "PO-05", 4 },
            { "PO-06", 5 },
            { "PO-068", 6 },
            { "PKZ20", 6 },
            { "PO-07", 7 },
            { "PO-08", 8 },
            { "POZ01", 10 },
            { "POZ02", 11 },
            { "POZ03", 12 },
            { "POZ04", 13 },
            { "POZ05", 14 },
            { "POZ06", 15 },
            { "POZ07", 16 },
            { "POZ08", 17 },
            { "PHM20024", 20 },
            { "PHM20032", 21 },
            { "PHM20048", 22 },
            { "PHM20064", 23 },
            { "PO-06Q", 22 },
            { "PO-068Q", 23 },
            { "PKZ20Q", 23 },
            { "PHZ20024", 30 },
            { "PHZ20032", 31 },
            { "PHZ20048", 32 },
            { "PHZ20064", 33 },
            { "PHZ30024", 30 },
            { "PHZ30032", 31 },
            { "PHZ30048", 32 },
            { "PHZ30064", 33 },
            { "PHZ3UL0024", 30 },
            { "PHZ3UL0032", 31 },
            { "PHZ3UL0048", 32 },
            { "PHZ3UL0064", 33 },
            { "HS224", 30 },
            { "HS232", 31 },
            { "HS248", 32 },
            { "HS264", 33 },
            { "PHZF20024", 40 },
            { "PHZF20032", 41 },
            { "PHZF20048", 42 },
            { "PHZF20064", 43 },
            { "PHZF30024", 40 },
            { "PHZF30032", 41 },
            { "PHZF30048", 42 },
            { "PHZF30064", 43 },
            { "PHZF3UL0024", 40 },
            { "PHZF3UL0032", 41 },
            { "PHZF3UL0048", 42 },
            { "PHZF3UL0064", 43 },
            { "PP+046", 50 },
            { "PP+063", 51 },
            { "PP+090", 52 },
            { "PP+100", 53 },
            { "PP+110", 54 },
            { "PPA+090", 55 },
            { "PPAZ+090", 55 },
            { "RALSALOR-PL060", 60 },
            { "RALSALOR-PL090", 61 },
            { "RALSALOR-PL120", 62 },
            { "RALSALOR-PLL33", 70 },
            { "PNF20024", 30 },
            { "PNF20032", 31 },
            { "PNF20048", 32 },
            { "PNF20064", 33 },
        };

        /// <summary>
        /// Each size maps to an ASCII digit '0' to '6' (0x30–0x36). The keys are not in size order.
        /// </summary>
        protected override IDictionary<decimal, byte> CharSizeMap { get; } = new Dictionary<decimal, byte>
        {
            { 2.0M, 0x30 },
            { 8.0M, 0x31 },
            { 3.0M, 0x32 },
            { 12.0M, 0x33 },
            { 6.0M, 0x34 },
            { 24.0M, 0x35 },
            { 5.2M, 0x36 }
        };

        public PrinterNativeCommandsService(IUnicodeSymbolConverter unicodeSymbolConverter)
        {
            _unicodeSymbolConverter = unicodeSymbolConverter;
        }

        /// <summary>
        /// The last byte is the density as an ASCII digit, e.g. 3 becomes 0x33. The checked cast
        /// throws OverflowException when printDensity + 0x30 falls outside 0–255.
        /// </summary>
        public IList<byte> PrintDensityCommand(int printDensity)
        {
            return new byte[]
            {
                0x1B,
                0x4A,
                0x30,
                0x30,
                0x30,
                checked((byte) (printDensity + 0x30)),
            };
        }

        /// <summary>
        /// The percentage is scaled by 100, with the fraction dropped, and offset by 501. For
        /// example, 1.5 gives 150, then 651 (0x028B). On a little-endian machine BitConverter
        /// yields 8B 02, so taking index 1 before index 0 sends 0x02 0x8B, high byte first. A
        /// result above short's range throws OverflowException.
        /// </summary>
        public IList<byte> PrintLengthAdjustment(decimal printLengthAdjustmentPercentage, string mediaCode, int colorId)
        {
            var useTransparentMedia = ShouldUseTransparentMediaForPrintout(mediaCode, colorId);
            var mediaIdBytes = MediaCodeToPrinterMediaId(mediaCode, useTransparentMedia);
            var printLengthBytes = BitConverter.GetBytes(checked((short)(501 + (short)(printLengthAdjustmentPercentage * 100))));

            return new byte[]
            {
                0x1B,
                0x4F,
                mediaIdBytes[0],
                mediaIdBytes[1],
                0x32,
                printLengthBytes[1],
                printLengthBytes[0]
            };
        }

        public override IList<byte> StatusInformationCommand => new byte[]
        {
            0x1b, 0x62
        };

        public override IList<byte> ErrorInformationCommand => new byte[]
        {
            0x1b, 0x63
        };

        /// <summary>
        /// The cut byte comes from FullCutMap. An unknown FullCut value makes the lookup throw.
        /// </summary>
        public IList<byte> FullCutCommand(FullCut fullCut)
        {
            return new byte[]
            {
                0x1B, 0x4A, 0x32, 0x31, FullCutMap[fullCut], 0x00
            };
        }

        public IList<byte> HalfCutCommand(MarkerSeparator separator)
        {
            var result = new byte[]
            {
                0x1B, 0x4A, 0x32, 0x30, 0x00, 0x00
            };
            // Byte 4 is '1' only for an Edge separator. Byte 5 is taken from HalfCutMap.
            result[4] = separator == MarkerSeparator.Edge ? (byte)0x31 : (byte)0x30;
            result[5] = HalfCutMap[separator];

            return result;
        }

        /// <summary>
        /// Only the low 16 bits of pageId are sent, high byte first; e.g. 0x0102 gives 0x01,0x02,
        /// and 0x10005 is sent as 0x00,0x05.
        /// </summary>
        public IList<byte> FileSaveDataRequestCommand(BackupDataKinds dataKind, int pageId)
        {
            var pageIdHighByte = (byte)((pageId & 0xFF00) >> 8);
            var pageIdLowByte = (byte)(pageId & 0x00FF);
            return new byte[]
            {
                0x1B, 0x64, (byte)dataKind, pageIdHighByte, pageIdLowByte
            };
        }

        public IList<byte> FileSaveDataWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data)
        {
            // The byte cast keeps bits 8–15, so the header matches the request command's 16-bit
            // encoding. The payload follows unchanged, and a null data throws in AddRange.
            var pageIdHighByte = (byte)(pageId >> 8);
            var pageIdLowByte = (byte)(pageId & 0x00FF);
            var result = new List<byte> { 0x1B, 0x65, (byte)dataKind, pageIdHighByte, pageIdLowByte };
            result.AddRange(data);
            return result;
        }

        /// <summary>
        /// The page id is sent as all 32 bits, most significant byte first.
        /// </summary>
        public IList<byte> FileSaveExtendedDataRequestCommand(BackupDataKinds dataKind, int pageId)
        {
            return new byte[]
            {
                0x1B, 0x6B, (byte)dataKind, (byte)(pageId >> 24), (byte)(pageId >> 16), (byte)(pageId >> 8), (byte)pageId
            };
        }

        /// <summary>
        /// The header uses the same 32-bit page id as the extended request, followed by the raw
        /// payload.
        /// </summary>
        public IList<byte> FileSaveExtendedDataWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data)
        {
            var result = new List<byte> { 0x1B, 0x6C, (byte)dataKind, (byte)(pageId >> 24), (byte)(pageId >> 16), (byte)(pageId >> 8), (byte)pageId };
            result.AddRange(data);
            return result;
        }

        /// <summary>
        /// The reply is checked for length 10 and the 0x62 code, which also ends the status
        /// command. Byte 2 is nonzero when the door is open, while zero in bytes 3–5 means paper
        /// missing, ribbon missing and printing stopped. Byte 6 holds only the marker count modulo
        /// 256.
        /// </summary>
        public override StatusInformation ParseStatusInformation(IList<byte> response)
        {
            CheckFormat(response, 10, 0x62);

            var doorOpen = response[2] != 0;
            var paperMissing = response[3] == 0;
            var ribbonMissing = response[4] == 0;
            var printStopped = response[5] == 0;
            var markerCountMod256 = (int)response[6];
            var printerState = (TSeriesPrinterState)response[7];
            var printerVersion = (PrinterVersion)response[8];

            return new StatusInformation(doorOpen, paperMissing, ribbonMissing, printStopped, markerCountMod256, printerState, printerVersion);
        }

        /// <summary>
        /// The reply must have length 4 and code 0x63, matching ErrorInformationCommand. The error
        /// code is byte 2, and it is validated before the cast.
        /// </summary>
        public override ErrorCode ParseErrorInformation(IList<byte> response)
        {
            CheckFormat(response, 4, 0x63);

            var errorByte = response[2];
            ValidateErrorCode(errorByte);

            return (ErrorCode)errorByte;
        }

        /// <summary>
        /// It returns ESC Y whatever margin mode and alignment are passed.
        /// </summary>
        protected override byte[] AutoSizeMarkerCommand(MarginMode marginMode, Alignment alignment)
        {
            return new byte[]
            {
                0x1B, 0x59
            };
        }

        private readonly IUnicodeSymbolConverter _unicodeSymbolConverter;

        /// <summary>
        /// Character conversion is passed entirely to the converter given to the constructor.
        /// </summary>
        public override byte[] ConvertToRalsalor(char character)
        {
            return _unicodeSymbolConverter.ConvertToRalsalor(character);
        }
    }
}
