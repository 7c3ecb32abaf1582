/*
 * Builds ESC-prefixed command byte sequences and parses fixed-length replies. Command methods turn
 * arguments into ASCII digits or look them up in the protected byte maps, so a value missing from
 * a map throws KeyNotFoundException. Derived classes supply the character size map, media IDs,
 * auto-size marker bytes, status and error parsing, and the two-byte codes for characters at or
 * above 0x80. Both concrete parsers call CheckFormat before reading by index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Norbeza.Core.Components.Enums;

using Ralsalor.Core.Printing;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Responses;

namespace Ralsalor.Printers.TSeries.Services
{
    public abstract class PrinterNativeCommandsServiceBase : ITSeriesPrinterNativeCommandsService
    {
        protected const byte Esc = 0x1B;
        protected abstract IDictionary<decimal, byte> CharSizeMap { get; }

        /// <summary>
        /// PrintCommand sends elements 0 and 1 of the result, so it needs at least two bytes.
        /// </summary>
        protected abstract byte[] MediaCodeToPrinterMediaId(string mediaCode, bool isTransparent);
        public abstract IList<byte> StatusInformationCommand { get; }
        public abstract IList<byte> ErrorInformationCommand { get; }

        public abstract StatusInformation ParseStatusInformation(IList<byte> response);
        public abstract ErrorCode ParseErrorInformation(IList<byte> response);

        protected abstract byte[] AutoSizeMarkerCommand(MarginMode marginMode, Alignment alignment);

        /// <summary>
        /// LineTextCommand sends the first two bytes returned here and throws NotSupportedException
        /// on null.
        /// </summary>
        public abstract byte[] ConvertToRalsalor(char character);

        #region Native command methods

        /// <summary>
        /// Switches share ESC 0x4A 0x30 &lt;setting&gt; &lt;value&gt; 0x00 with value '1' for on
        /// and '0' for off; ClearTubeReverseCommand is the exception, sending '0' when enabled.
        /// </summary>
        public IList<byte> CenterLineCommand(bool isEnabled)
        {
            return new byte[] { Esc, 0x4A, 0x30, 0x33, isEnabled ? checked((byte)0x31) : checked((byte)0x30), 0x00 };
        }

        /// <summary>
        /// Speed goes out as one ASCII digit, 3 becoming 0x33; outside 0 to 9 the byte is no digit,
        /// and below -48 or above 207 the checked cast throws OverflowException.
        /// </summary>
        public IList<byte> PrintSpeedCommand(int printSpeed)
        {
            return new byte[] { Esc, 0x4A, 0x30, 0x31, checked((byte)(printSpeed + 0x30)), 0x00 };
        }

        public IList<byte> UnderlineCommand(bool isEnabled)
        {
            return new byte[] { Esc, 0x4A, 0x30, 0x32, isEnabled ? checked((byte)0x31) : checked((byte)0x30), 0x00 };
        }

        public IList<byte> ClearTubeReverseCommand(bool isEnabled)
        {
            return new byte[] { Esc, 0x4A, 0x30, 0x35, isEnabled ? checked((byte)0x30) : checked((byte)0x31), 0x00 };
        }

        /// <summary>
        /// Each read builds a new array, so changing a returned command cannot affect later ones.
        /// </summary>
        public IList<byte> DeleteAllCommand { get => new byte[] { Esc, 0x44 }; }

        public IList<byte> NewLineCommand { get => new byte[] { Esc, 0x43 }; }

        public IList<byte> NewPageCommand { get => new byte[] { Esc, 0x45 }; }

        public IList<byte> SystemInformationCommand { get => new byte[] { Esc, 0x61 }; }

        public IList<byte> MemorySpaceInformationCommand { get => new byte[] { Esc, 0x6A }; }

        /// <summary>
        /// Expects exactly 10 bytes starting ESC 0x61: device code digits at 2 and 3, country code
        /// at 4 and 5, ROM version digits at 6 to 9.
        /// </summary>
        public SystemInformation ParseSystemInformation(IList<byte> response)
        {
            CheckFormat(response, 10, 0x61);

            // Bytes '2','6' give (0x32 - 0x30) * 10 + (0x36 - 0x30) = 26; the bytes are not
            // checked to be digits.
            var command = (response[2] - 0x30) * 10 + (response[3] - 0x30);
            var countryCode = $"{(char)response[4]}{(char)response[5]}";
            var romVersion = ConvertBytesToInteger(response.Skip(6).ToArray());

            return new SystemInformation(command, countryCode, romVersion);
        }

        /// <summary>
        /// There is no point of extracting this to extension method.
        /// </summary>
        private static int ConvertBytesToInteger(byte[] array)
        {
            // Reads from the last byte backwards as ASCII digits, raising the power only for
            // nonzero bytes, so zero padding is ignored and nonzero bytes below 0x30 count as 0.
            // Example: {'1','2',0x00,'3'} gives 3 + 2*10 + 1*100 = 123.
            int value = 0, powCounter = 0;
            for (int i = 0; i < array.Length; i++)
            {
                var pow = (int)Math.Pow(10, powCounter);
                var b = array[array.Length - 1 - i];
                if (b != 0)
                {
                    powCounter++;
                    var digit = b < 0x30 ? 0 : b - 0x30;
                    value += digit * pow;
                }
            }

            return value;
        }

        /// <summary>
        /// Expects exactly 28 bytes starting ESC 0x6A: ten raw file counts at 2 to 11, then four
        /// big-endian fields for free memory, free storage, memory limit and storage limit,
        /// reordered for the constructor.
        /// </summary>
        public MemorySpaceInformation ParseMemorySpaceInformation(IList<byte> response)
        {
            CheckFormat(response, 28, 0x6A);

            var filesInDirectoryCounters = new List<int>();

            for (int j = 0; j < 10; j++)
            {
                filesInDirectoryCounters.Add(response[j + 2]);
            }
            var memoryFree = ToMemoryBytes(response.Skip(12).Take(4));
            var storageFree = ToMemoryBytes(response.Skip(16).Take(4));
            var memorySpace = ToMemoryBytes(response.Skip(20).Take(4));
            var storageSpace = ToMemoryBytes(response.Skip(24).Take(4));

            return
                new MemorySpaceInformation(filesInDirectoryCounters, memorySpace, memoryFree, storageSpace, storageFree
                );
        }

        public IList<byte> TextOrientationCommand(Orientation orientation)
        {
            return new byte[] { Esc, 0x46, this.OrientationMap[orientation] };
        }

        public IList<byte> SaveOnPrinter(int folderName, string fileName, int batchNumber)
        {
            // A nonzero batch is appended as at least two digits: 'LABEL' with batch 7 gives
            // 'LABEL07'.
            string finalName = batchNumber == 0
                ? fileName
                : string.Format(CultureInfo.InvariantCulture, "{0}{1,2:00}", fileName, batchNumber);
            // Shorter names are padded with leading spaces to eight characters; longer ones stay
            // as they are and only their first eight characters are sent.
            if (finalName.Length != 8)
            {
                finalName = string.Format(CultureInfo.InvariantCulture, "{0,8}", finalName);
            }

            var nameCharArray = finalName.ToCharArray();

            // Folders count from 1: folder 1 sends 0x30; values below -47 or above 208 make the
            // checked cast throw OverflowException.
            var folder = checked((byte)(0x30 + folderName - 1));
            //fixed bytes
            return new byte[]
            {
                Esc, 0x4D, folder, (byte)nameCharArray[0], (byte)nameCharArray[1], (byte)nameCharArray[2],
                (byte)nameCharArray[3], (byte)nameCharArray[4], (byte)nameCharArray[5], (byte)nameCharArray[6],
                (byte)nameCharArray[7], //mark name
                0x00, 0x00, 0x00, 0x00, //print time
                0x00, 0x00, 0x00, 0x00
            };
        }

        public IList<byte> FrameTypeCommand(FrameType frameType)
        {
            return new byte[] { Esc, 0x4B, this.FrameTypeMap[frameType] };
        }

        public IList<byte> SetLinesCommand(int numberOfLines)
        {
            return new byte[] { Esc, 0x47, this.LinesMap[numberOfLines] };
        }

        /// <summary>
        /// Copies go out as three ASCII digits, 5 as '005'; from 1000 on, and for negative values,
        /// only the first three characters of the longer string are sent.
        /// </summary>
        public IList<byte> MarkerCopiesCommand(int copies)
        {
            var c = copies.ToString("000", CultureInfo.InvariantCulture).ToCharArray();
            return new byte[] { Esc, 0x52, (byte)c[0], (byte)c[1], (byte)c[2] };
        }

        /// <summary>
        /// Returns the clear-tube-reverse switch followed by ESC 0x49 with two media ID bytes and
        /// two copy digits, so the transparency setting precedes the print command; from 100 copies
        /// on only the first two digits are sent.
        /// </summary>
        public IList<byte> PrintCommand(string mediaCode, int colorId, int copies)
        {
            var c = copies.ToString("00", CultureInfo.InvariantCulture).ToCharArray();

            var isTransparent = ShouldUseTransparentMediaForPrintout(mediaCode, colorId);

            var mediaId = this.MediaCodeToPrinterMediaId(mediaCode, isTransparent);
            var printCommand = new byte[]
            {
                Esc, 0x49, mediaId[0], mediaId[1], (byte)c[0], (byte)c[1]
            };

            var list = new List<byte>(this.ClearTubeReverseCommand(isTransparent));
            list.AddRange(printCommand);
            return list;
        }

        /// <summary>
        /// The colorId test runs first, so a null mediaCode throws only when colorId is zero or
        /// more.
        /// </summary>
        protected static bool ShouldUseTransparentMediaForPrintout(string mediaCode, int colorId)
        {
            return colorId < 0 || mediaCode.EndsWith("Q");
        }

        public IList<byte> LineTextCommand(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                // Empty line
                return new List<byte>() { (byte)' ' };
            }

            var result = new List<byte>();
            foreach (var c in text.ToCharArray())
            {
                // CharacterMap is applied first, so 'і' becomes ASCII 'i' and goes out as one
                // byte, while '²' becomes U+E404 and needs ConvertToRalsalor.
                var translatedChar = CharacterMap.TryGetValue(c, out var value) ? value : c;

                if (translatedChar < 0x80)
                {
                    result.Add((byte)translatedChar);
                }
                else
                {
                    var pch = ConvertToRalsalor(translatedChar);
                    if (pch == null)
                    {
                        throw new NotSupportedException(
                            string.Format(CultureInfo.InvariantCulture, "Unsupported char 0x{0:X4}.", (int)translatedChar));
                    }

                    result.AddRange(new byte[] { Esc, 0x4A, 0x31, pch[0], pch[1], 0x00 });
                }
            }

            return result;
        }

        /// <summary>
        /// Widths other than Fixed look up four times the size: 2.5 looks up 10; a product missing
        /// from CharSizeMap throws KeyNotFoundException.
        /// </summary>
        public IList<byte> FontSizeCommand(decimal size, FontWidth fontWidth)
        {
            var charachtersSize = size * (fontWidth == FontWidth.Fixed ? 1 : 4);
            return new byte[] { Esc, 0x53, this.CharSizeMap[charachtersSize] };
        }

        public IList<byte> SpacingCommand(Spacing spacing)
        {
            return new byte[] { Esc, 0x50, this.SpacingMap[spacing] };
        }

        /// <summary>
        /// Width zero defers to AutoSizeMarkerCommand. Otherwise the width becomes five digits in
        /// hundredths, 12.5 giving '01250'; Left alignment sends ESC 0x4C with one digit of left,
        /// other alignments ESC 0x4E without it, and both append margin mode (ESC 0x54) and
        /// alignment (ESC 0x55).
        /// </summary>
        public IList<byte> MarkerSizeCommand(MarginMode marginMode, decimal width, int left, Alignment alignment)
        {
            if (width == 0)
            {
                return this.AutoSizeMarkerCommand(marginMode, alignment);
            }

            var w = width.ToString("000.00", CultureInfo.InvariantCulture).Replace(".", "").ToCharArray();
            // Only the first character is sent, so a left of 12 sends '1'.
            var l = left.ToString("0", CultureInfo.InvariantCulture).ToCharArray();

            if (alignment == Alignment.Left)
            {
                return new byte[]
                {
                    Esc, 0x4C, (byte)w[0], (byte)w[1], (byte)w[2], (byte)w[3], (byte)w[4], (byte)l[0], Esc, 0x54,
                    MarginModeMap[marginMode], Esc, 0x55, AlignmentMap[alignment]
                };
            }
            return new byte[]
            {
                Esc, 0x4E, (byte)w[0], (byte)w[1], (byte)w[2], (byte)w[3], (byte)w[4], Esc, 0x54,
                MarginModeMap[marginMode], Esc, 0x55, AlignmentMap[alignment]
            };
        }

        #endregion

        #region Parsing utilities methods

        /// <summary>
        /// Accepts any byte equal to a defined ErrorCode value, so 0 passes as None; others raise
        /// ApiException wrapping ArgumentOutOfRangeException.
        /// </summary>
        protected static void ValidateErrorCode(byte errorCode)
        {
            if (!Enum.IsDefined(typeof(ErrorCode), (int)errorCode))
            {
                throw new ApiException(
                    "Parse Error Exception",
                    new ArgumentOutOfRangeException(
                        nameof(errorCode),
                        string.Format(CultureInfo.CurrentCulture, "Unknown error code: '{0}'", errorCode)));
            }
        }

        /// <summary>
        /// The length test runs first, so a short response throws before indexes 0 and 1 are read.
        /// </summary>
        protected static void CheckFormat(IList<byte> response, int expectedLength, byte commandCode)
        {
            if (response.Count != expectedLength ||
                response[0] != Esc ||
                response[1] != commandCode)
            {
                throw new ApiException(
                    "Parse response error",
                    new FormatException(
                        string.Format(
                            CultureInfo.CurrentCulture, "Wrong response format '{0}'", ToString(response))));
            }
        }

        protected static string ToString(IEnumerable<byte> response)
        {
            var stringBuilder = new System.Text.StringBuilder();
            foreach (var item in response)
            {
                stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "0x{0:x}{1}", item, ",");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Big-endian bytes times four: {0x00,0x00,0x01,0x00} gives 256, then 1024. A first byte of
        /// 0x20 or more gives a value that no longer fits an int.
        /// </summary>
        protected static int ToMemoryBytes(IEnumerable<byte> data)
        {
            int value = 0;
            foreach (var item in data)
            {
                value *= 0x100;
                value += item;
            }
            return value * 0x04;
        }

        #endregion

        #region internal dictionaries

        protected IDictionary<Orientation, byte> OrientationMap { get; } = new Dictionary<Orientation, byte>() { { Orientation.Degree0, 0x30 }, { Orientation.Degree90, 0x31 }, { Orientation.Degree270, 0x32 } };
        protected IDictionary<Spacing, byte> SpacingMap { get; } = new Dictionary<Spacing, byte>() { { Spacing.Normal, 0x30 }, { Spacing.Condensed, 0x31 }, { Spacing.Slim, 0x32 } };
        protected IDictionary<MarginMode, byte> MarginModeMap { get; } = new Dictionary<MarginMode, byte>() { { MarginMode.Pitch, 0x30 }, { MarginMode.Millimeter, 0x31 } };
        /// <summary>
        /// Left and Right share 0x30, so in MarkerSizeCommand they differ only by the 0x4C and 0x4E
        /// command path.
        /// </summary>
        protected IDictionary<Alignment, byte> AlignmentMap { get; } = new Dictionary<Alignment, byte>() { { Alignment.Left, 0x30 }, { Alignment.Right, 0x30 }, { Alignment.Center, 0x31 } };
        protected IDictionary<MarkerSeparator, byte> HalfCutMap { get; } = new Dictionary<MarkerSeparator, byte>() { { MarkerSeparator.HalfCutSpaceLine, 0x32 }, { MarkerSeparator.NoSpaceNoLine, 0x30 }, { MarkerSeparator.NoSpaceLine, 0x00 }, { MarkerSeparator.SpaceNoLine, 0x31 } };
        protected IDictionary<FullCut, byte> FullCutMap { get; } = new Dictionary<FullCut, byte>() { { FullCut.SpaceNoLine, 0x31 }, { FullCut.NoSpaceNoLine, 0x30 } };
        protected IDictionary<int, byte> LinesMap { get; } = new Dictionary<int, byte> { { 1, 0x31 }, { 2, 0x32 }, { 3, 0x33 } };
        protected IDictionary<FrameType, byte> FrameTypeMap { get; } = new Dictionary<FrameType, byte>() { { FrameType.None, 0x30 }, { FrameType.Rectangle, 0x31 }, { FrameType.Donut, 0x32 }, { FrameType.DonutTwo, 0x33 }, { FrameType.OvalTwo, 0x34 }, { FrameType.DonutTwoDoubled, 0x35 } };
        protected IDictionary<char, char> CharacterMap { get; } = new Dictionary<char, char>
        {
            { '²', (char)0xE404 },
            { 'і', 'i' },
            { 'І', 'I' }
        };
        #endregion
    }
}
