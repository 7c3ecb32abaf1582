/*
 * Builds T2000 printer command byte sequences and parses the printer's fixed-layout replies,
 * extending the shared T-series base class. Settings commands first ask the base's
 * ShouldUseTransparentMediaForPrintout whether transparent media applies. They then resolve the
 * media code through MediaMap to a two-byte id placed after the 0x1B 0x4F prefix. Length
 * adjustments become a biased 16-bit value sent high byte first, and page numbers in file-save
 * commands are split big-endian the same way. Status and error replies share one 20-byte layout
 * that CheckStsFormat validates before any byte is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.Printing;
using Ralsalor.Printers.T2000.Responses;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printers.TSeries.Services;

namespace Ralsalor.Printers.T2000.Services
{
    public class PrinterNativeCommandsService : PrinterNativeCommandsServiceBase, IPrinterNativeCommandsService
    {
        /// <summary>
        /// Used only by ConvertToRalsalor; the constructor stores it as given without a null check.
        /// </summary>
        private readonly IUnicodeSymbolConverter _unicodeSymbolConverter;

        #region Special media fields

        /// <summary>
        /// Matches codes containing "PP+100", "PP+110", "PP+063", "PP+090", "PPA+090" or
        /// "PPAZ+090", but not "PP+046"; HalfCutCommand uses a match to choose its special cut
        /// setting.
        /// </summary>
        private readonly Regex _ppPlusSpecialCutRegex = new Regex(@"\b(?:PP\+(?:100|110|063))|(?:PP(?:AZ?)?\+090)\b");

		#endregion

		/// <summary>
		/// Overrides the base's character-size table; a requested size must equal one of these
		/// eleven decimal keys to be found.
		/// </summary>
		protected override IDictionary<decimal, byte> CharSizeMap { get; } = new Dictionary<decimal, byte>
        {
            {2.0m, 0x30},
            {8.0m, 0x31},
            {3.0m, 0x32},
            {12.0m, 0x33},
            {6.0m, 0x34},
            {24.0m, 0x35},
            {5.2m, 0x36},
            {2.6m, 0x61},
            {10.4m, 0x62},
            {4.0m, 0x63},
            {16.0m, 0x64}
        };

        #region Media map

        /// <summary>
        /// Two-byte media id per media code; several codes share an id, and lookups are exact and
        /// case-sensitive, so any unlisted code makes MediaCodeToPrinterMediaId throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<string, byte[]> MediaMap = new Dictionary<string, byte[]>
        {
            // Card
            {"PO-01", new byte[] {0x09, 0x12}},
            {"PO-02", new byte[] {0x09, 0x16}},
            {"PO-03", new byte[] {0x09, 0x19}},
            {"PO-04", new byte[] {0x09, 0x1C}},
            {"PO-05", new byte[] {0x09, 0x23}},
            {"PO-06", new byte[] {0x09, 0x28}},
            {"PO-068", new byte[] {0x09, 0x44}},
            {"PO-06Q", new byte[] {0x09, 0x29}},
            {"PO-068Q", new byte[] {0x09, 0x45}},
            {"PO-07", new byte[] {0x09, 0x2F}},
            {"PO-08", new byte[] {0x09, 0x37}},
            {"PO-09", new byte[] {0x09, 0x46}},
            {"PO-10", new byte[] {0x09, 0x50}},
            // Transparent card
            {"POZ01", new byte[] {0x0A, 0x12}},
            {"POZ02", new byte[] {0x0A, 0x16}},
            {"POZ03", new byte[] {0x0A, 0x19}},
            {"POZ04", new byte[] {0x0A, 0x1C}},
            {"POZ05", new byte[] {0x0A, 0x23}},
            {"POZ06", new byte[] {0x0A, 0x28}},
            {"POZ07", new byte[] {0x0A, 0x2F}},
            {"POZ08", new byte[] {0x0A, 0x37}},
            {"POZ09", new byte[] {0x0A, 0x46}},
            // PHM-2
            {"PHM20024", new byte[] {0x0B, 0x18}},
            {"PHM20032", new byte[] {0x0B, 0x20}},
            {"PHM20048", new byte[] {0x0B, 0x30}},
            {"PHM20064", new byte[] {0x0B, 0x40}},
            // PHZ-2
            {"PHZ20024", new byte[] {0x0C, 0x18}},
            {"PHZ20032", new byte[] {0x0C, 0x20}},
            {"PHZ20048", new byte[] {0x0C, 0x30}},
            {"PHZ20064", new byte[] {0x0C, 0x40}},
            // PHZ-3
            {"PHZ30024", new byte[] {0x0C, 0x18}},
            {"PHZ30032", new byte[] {0x0C, 0x20}},
            {"PHZ30048", new byte[] {0x0C, 0x30}},
            {"PHZ30064", new byte[] {0x0C, 0x40}},
            // PHZ-3UL
            {"PHZ3UL0024", new byte[] {0x0C, 0x18}},
            {"PHZ3UL0032", new byte[] {0x0C, 0x20}},
            {"PHZ3UL0048", new byte[] {0x0C, 0x30}},
            {"PHZ3UL0064", new byte[] {0x0C, 0x40}},

            // HS2
            {"HS224", new byte[] {0x0C, 0x18}},
            {"HS232", new byte[] {0x0C, 0x20}},
            {"HS248", new byte[] {0x0C, 0x30}},
            {"HS264", new byte[] {0x0C, 0x40}},

            // PHZF2
            {"PHZF20024", new byte[] {0x0D, 0x18}},
            {"PHZF20032", new byte[] {0x0D, 0x20}},
            {"PHZF20048", new byte[] {0x0D, 0x30}},
            {"PHZF20064", new byte[] {0x0D, 0x40}},
            // PHZF3
            {"PHZF30024", new byte[] {0x0D, 0x18}},
            {"PHZF30032", new byte[] {0x0D, 0x20}},
            {"PHZF30048", new byte[] {0x0D, 0x30}},
            {"PHZF30064", new byte[] {0x0D, 0x40}},
            // PHZF3UL
            {"PHZF3UL0024", new byte[] {0x0D, 0x18}},
            {"PHZF3UL0032", new byte[] {0x0D, 0x20}},
            {"PHZF3UL0048", new byte[] {0x0D, 0x30}},
            {"PHZF3UL0064", new byte[] {0x0D, 0x40}},

            // PP+
            {"PP+046", new byte[] {0x0E, 0x2E}},
            {"PP+063", new byte[] {0x0E, 0x3F}},
            {"PP+090", new byte[] {0x0E, 0x5A}},
            {"PP+100", new byte[] {0x0E, 0x64}},
            {"PP+110", new byte[] {0x0E, 0x6E}},
            {"PPA+090", new byte[] {0x0E, 0x5B}},
            {"PPAZ+090", new byte[] {0x0E, 0x5B}},

            // RALSALOR
            {"RALSALOR-PL060", new byte[] {0x0F, 0x3C}},
            {"RALSALOR-PL090", new byte[] {0x0F, 0x5A}},
            {"RALSALOR-PL120", new byte[] {0x0F, 0x78}},
            {"RALSALOR-PLL33", new byte[] {0x10, 0x00}},
            // T-2000
            {"T2000-PL060", new byte[] {0x0F, 0x3C}},
            {"T2000-PL090", new byte[] {0x0F, 0x5A}},
            {"T2000-PL120", new byte[] {0x0F, 0x78}},
            {"T2000-PWL33", new byte[] {0x10, 0x00}},
            {"PKZ20", new byte[] {0x11, 0x46}},
            {"PKZ20Q", new byte[] {0x09, 0x45}},

            // PNF-2
            {"PNF20024", new byte[] {0x0C, 0x18}},
            {"PNF20032", new byte[] {0x0C, 0x20}},
            {"PNF20048", new byte[] {0x0C, 0x30}},
            {"PNF20064", new byte[] {0x0C, 0x40}}
        };

        #endregion

        /// <summary>
        /// Value sent for a zero millimetre adjustment; DetermineLengthAdjustment adds the
        /// adjustment times 10 to it.
        /// </summary>
        private const short ZeroMillimeterLengthAdjustment = 75;

        /// <summary>
        /// Value sent for a zero percentage adjustment; DetermineLengthAdjustment adds the
        /// adjustment times 100 to it.
        /// </summary>
        private const short ZeroPercentageLengthAdjustment = 500;

        public PrinterNativeCommandsService(IUnicodeSymbolConverter unicodeSymbolConverter)
        {
            _unicodeSymbolConverter = unicodeSymbolConverter;
        }

        /// <summary>
        /// For transparent printing, the code is rewritten to its PHM counterpart before lookup, so
        /// "PNF20032" resolves to the "PHM20032" entry.
        /// </summary>
        protected override byte[] MediaCodeToPrinterMediaId(string mediaCode, bool isTransparent)
        {
            if (isTransparent)
            {
                // "PHZF" must be replaced before "PHZ"; in the other order "PHZF20024" would
                // become "PHMF20024", which has no entry.
                mediaCode = mediaCode
                    .Replace("PHZF", "PHM")
                    .Replace("PHZ", "PHM")
                    .Replace("PNF", "PHM");
            }

            var result = MediaMap[mediaCode];
            // Returns a fresh two-byte array so callers cannot alter the shared MediaMap entry.
            return new[] { result[0], result[1] };
        }

        #region IPrinterNativeCommandsService implementation

        public IList<byte> PrintDensityCommand(int printDensity, string mediaCode, int colorId)
        {
            var isTransparent = ShouldUseTransparentMediaForPrintout(mediaCode, colorId);
            var mediaId = MediaCodeToPrinterMediaId(mediaCode, isTransparent);
            // The density is sent as a character code: 5 + 48 = 53 (0x35, '5'). The checked cast
            // throws OverflowException for densities below -48 or above 207.
            return new byte[]
            {
                0x1B, 0x4F, mediaId[0], mediaId[1], 0x35, checked((byte) (printDensity + 48)), 0x00
            };
        }

        public IList<byte> PrintLengthModeCommand(LengthAdjustmentModes lengthAdjustmentMode, string mediaCode, int colorId)
        {
            var isTransparent = ShouldUseTransparentMediaForPrintout(mediaCode, colorId);
            var mediaId = MediaCodeToPrinterMediaId(mediaCode, isTransparent);
            // Millimeters sends '0'; every other mode sends '1'.
            var controlYn = lengthAdjustmentMode == LengthAdjustmentModes.Millimeters ? '0' : '1';
            return new byte[]
            {
                0x1B, 0x4F, mediaId[0], mediaId[1], 0x36, (byte) controlYn, 0x00
            };
        }

        /// <summary>
        /// Shared builder for both adjustment commands; only the command character differs. For
        /// example, 1.25 in Percentage mode gives 625, sent as 0x02 0x71.
        /// </summary>
        private IList<byte> PrintLengthAdjustmentInternal(char command, decimal printLengthAdjustment, LengthAdjustmentModes lengthAdjustmentMode, string mediaCode,
            int colorId)
        {
            var isTransparent = ShouldUseTransparentMediaForPrintout(mediaCode, colorId);
            var mediaId = MediaCodeToPrinterMediaId(mediaCode, isTransparent);
            // On a little-endian machine, GetBytes puts the low byte first, so indices 1 then 0
            // emit the value high byte first.
            var adjustment = BitConverter.GetBytes(DetermineLengthAdjustment(printLengthAdjustment, lengthAdjustmentMode));
            return new[] { (byte)0x1B, (byte) 0x4F, mediaId[0], mediaId[1], checked((byte) command), adjustment[1], adjustment[0]};
        }

        /// <summary>
        /// Always uses command character '2', whatever the mode.
        /// </summary>
        public IList<byte> PrintLengthAdjustment(decimal printLengthAdjustment, LengthAdjustmentModes lengthAdjustmentMode, string mediaCode, int colorId)
        {
            return PrintLengthAdjustmentInternal('2', printLengthAdjustment, lengthAdjustmentMode, mediaCode, colorId);
        }

        public IList<byte> PrintLengthAdjustmentDesignated(decimal printLengthAdjustment, LengthAdjustmentModes lengthAdjustmentMode, string mediaCode, int colorId)
        {
            // The designated variant picks its command character from the mode: 'C' for
            // Millimeters and 'G' otherwise.
            var command = lengthAdjustmentMode == LengthAdjustmentModes.Millimeters ? 'C' : 'G';
            return PrintLengthAdjustmentInternal(command, printLengthAdjustment, lengthAdjustmentMode, mediaCode, colorId);
        }


        /// <summary>
        /// Any mode other than Percentage is treated as millimetres. The cast to short truncates
        /// toward zero, so -2.57 mm becomes -25 + 75 = 50, and 1.5 percent becomes 150 + 500 = 650.
        /// </summary>
        private static short DetermineLengthAdjustment(decimal adjustment, LengthAdjustmentModes lengthAdjustmentMode)
        {
            if (lengthAdjustmentMode == LengthAdjustmentModes.Percentage)
            {
                return (short) (ZeroPercentageLengthAdjustment + (short) (adjustment * 100));
            }

            return (short) (ZeroMillimeterLengthAdjustment + (short) (adjustment * 10));
        }

        public IList<byte> FullCutCommand(string mediaCode, FullCut fullCat)
        {
            // mediaCode is not used; the cut byte comes from the base class's FullCutMap, which
            // throws KeyNotFoundException for an unmapped value.
            return new[] {(byte) 0x1B, (byte) 0x4A, (byte) 0x32, (byte) 0x31, FullCutMap[fullCat], (byte) 0x00};
        }

        public IList<byte> HalfCutCommand(string mediaCode, MarkerSeparator separator)
        {
            // PP+ codes matched by the regex send '2' here, and all other media send '0'.
            char specialCutSetting = _ppPlusSpecialCutRegex.IsMatch(mediaCode) ? '2' : '0';

            return new byte[]
            {
                0x1B, 0x4A, 0x32, (byte) specialCutSetting,
                separator == MarkerSeparator.Top ? (byte) '1' : (byte) '0', HalfCutMap[separator]
            };
        }

        public override byte[] ConvertToRalsalor(char character)
        {
            // Delegates character encoding entirely to the injected converter.
            return _unicodeSymbolConverter.ConvertToRalsalor(character);
        }

        public IList<byte> FileStorageDataManagementInformationRequestCommand(bool defragment)
        {
            // Requesting defragmentation sends 0x00, and not requesting it sends 0x01.
            var defragNum = defragment ? (byte)0x00 : (byte)0x01;
            return new byte[] { 0x1B, 0x70, defragNum, 0x00, 0x00, 0x00, 0x00, 0x00 };
        }
        public IList<byte> FileSaveDataRequestCommand(int pageId)
        {
            // Only the low 16 bits of pageId are sent, high byte first; for example, 300 becomes
            // 0x01 0x2C.
            var pageNumberByteHigh = (byte)(pageId >> 8);
            var pageNumberByteLow = (byte)(pageId & 0xFF);

            return new byte[] { 0x1B, 0x71, pageNumberByteHigh, pageNumberByteLow, 0x00, 0x00, 0x00, 0x00 };
        }

        public IList<byte> FileSaveDataWriteBackCommand(int pageId, byte[] data)
        {
            var pageNumberByteHigh = (byte)(pageId >> 8);
            var pageNumberByteLow = (byte)(pageId & 0xFF);

            var result = new List<byte>
                {
                    0x1B,
                    0x72,
                    pageNumberByteHigh,
                    pageNumberByteLow
                };
            // The data follows the 4-byte header as is; no length or terminator is added, and a
            // null array throws ArgumentNullException.
            result.AddRange(data);
            return result;
        }

        public IList<byte> FileSaveDataLegacyWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data)
        {
            var pageNumberByteHigh = (byte)(pageId >> 8);
            var pageNumberByteLow = (byte)(pageId & 0xFF);

            var result = new List<byte>
            {
                0x1B,
                0x65,
                (byte)dataKind,
                pageNumberByteHigh,
                pageNumberByteLow
            };
            // The header here is 5 bytes because the data kind, cast to a single byte, precedes
            // the 2-byte page number.
            result.AddRange(data);
            return result;
        }

        public IList<byte> FileSaveDataLegacyExtendedWriteBackCommand(BackupDataKinds dataKind, int pageId, byte[] data)
        {
            // Unlike the other write-back commands, this one sends all 32 bits of pageId, most
            // significant byte first.
            var result = new List<byte>
            {
                0x1B,
                0x6C,
                (byte)dataKind,
                (byte)(pageId >> 24),
                (byte)(pageId >> 16),
                (byte)(pageId >> 8),
                (byte)(pageId & 0xFF)
            };
            result.AddRange(data);
            return result;
        }

        /// <summary>
        /// Needs at least 8 bytes; bytes 0, 1 and 3 are not read. Success requires byte 2 to equal
        /// exactly 1, and sizes are big-endian, so bytes 4 and 5 of 0x02 0x00 give a page size of
        /// 512.
        /// </summary>
        public FileStorageDataManagementInformation ParseFileStorageDataManagementInformation(IList<byte> response)
        {
            var executionResult = response[2] == 1;
            var pageSize = (response[4] << 8) + response[5];
            var formatVersion = (response[6] << 8) + response[7];
            return new FileStorageDataManagementInformation(executionResult, pageSize, formatVersion);
        }

		#endregion

		protected override byte[] AutoSizeMarkerCommand(MarginMode marginMode, Alignment alignment)
		{
			// A fixed three-escape sequence with the margin and alignment bytes looked up from the
			// base's maps.
			return new byte[]
				   {
						0x1B, 0x59, 0x1B, 0x54, MarginModeMap[marginMode],
						0x1B, 0x55, AlignmentMap[alignment]
				   };
		}

		#region IPrinterCommandsService interface

		public override IList<byte> StatusInformationCommand
        {
            // Returns an empty sequence, so this class supplies no bytes for the status request.
            get { return Array.Empty<byte>(); }
        }

        public override IList<byte> ErrorInformationCommand
        {
            get { return Array.Empty<byte>(); }
        }

        public override StatusInformation ParseStatusInformation(IList<byte> response)
        {
            // The layout must be validated first, because the reads below index up to byte 11 and
            // assume that layout.
            CheckStsFormat(response);
            // Each flag is true when its byte is non-zero; the level and the two enum values are
            // copied from bytes 9 to 11 without range checks.
            var isPrintingNotPossible = response[5] != 0x00;
            var isPrepNotInOkState = response[6] != 0x00;
            var isHeadNotInOkState = response[7] != 0x00;
            var isReserve = response[8] != 0x00;
            var tankLevel = (int) response[9];
            var printerState = (TSeriesPrinterState) response[10];
            var version = (PrinterVersion) response[11];

            return new StatusInformation(isPrintingNotPossible, isPrepNotInOkState, isHeadNotInOkState, isReserve, tankLevel, printerState, version);
        }

        public override ErrorCode ParseErrorInformation(IList<byte> response)
        {
            CheckStsFormat(response);
            // The error code is byte 12 of the same 20-byte reply that ParseStatusInformation
            // reads. It is passed to the base's ValidateErrorCode before the cast.
            var errorCodeIndex = response[12];
            ValidateErrorCode(errorCodeIndex);
            return (ErrorCode) errorCodeIndex;
        }

        protected static void CheckStsFormat(IList<byte> response)
        {
            // Rejects any reply that is not exactly 20 bytes or does not begin with 0x53 0x54
            // 0x53. The ApiException wraps a FormatException whose message includes the reply
            // rendered by the base ToString helper.
            if (response.Count != 20 || response[0] != 0x53 || response[1] != 0x54 || response[2] != 0x53)
            {
                throw new ApiException("Parse response error",
                    new FormatException(string.Format(CultureInfo.CurrentCulture, "Wrong response format '{0}'", PrinterNativeCommandsServiceBase.ToString(response))));
            }
        }

		#endregion
	}
}
