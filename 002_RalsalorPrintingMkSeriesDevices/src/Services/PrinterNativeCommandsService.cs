/*
 * Encodes single printer commands as byte arrays and parses the printer's replies. Short commands
 * are ASCII letters and decimal digits ended by CR LF, and queries are wrapped as ESC, a letter,
 * CR LF. Size, image, line and field commands are text built with invariant culture, so decimals
 * always use a dot. Each terminator property returns a new list; methods insert into their own
 * copy at fixed offsets, and numbers go in through InsertEncodedInt. Marker size and image
 * position come from the first injected IMediaCommandService that supports the media dimension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Responses;
using Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    internal partial class PrinterNativeCommandsService : IPrinterNativeCommandsService
    {
        /// <summary>
        /// Matches "ERASER v" followed by a three-part version, with an optional ", PATCH n" suffix
        /// captured as pversion.
        /// </summary>
        private static readonly Regex VersionRegex = new Regex(@"ERASER v(?<version>\d+\.\d+\.\d+)(?:, PATCH (?<pversion>\d+))?");

        /// <summary>
        /// Searched in array order; the first service that supports the media supplies the size and
        /// content geometry.
        /// </summary>
        private readonly IMediaCommandService[] _mediaCommandServices;

        /// <summary>
        /// Fields in order: sensor, offset x, offset y, length, length plus gap x, profile width,
        /// profile width plus gap y, column count.
        /// </summary>
        private const string MarkerSizeCommandFormat = "S {0}; {1},{2},{3},{4},{5},{6},{7}\r\n";

        /// <summary>
        /// Same as the single-side format without its last two fields.
        /// </summary>
        private const string DoubleSideMarkerSizeCommandFormat = "S {0}; {1},{2},{3},{4},{5}\r\n";

        public PrinterNativeCommandsService(IMediaCommandService[] mediaCommandServices)
        {
            _mediaCommandServices = mediaCommandServices;
        }

        /// <summary>
        /// A new list is built on each access, so inserting into it never changes another command.
        /// </summary>
        private static IList<byte> TerminatorSequence => new List<byte> { 0x1b, 0x0d, 0x0a }; // esc \r \n

        private static IList<byte> LineTerminatorSequence => new List<byte> { 0x0d, 0x0a }; // \r \n

        /// <summary>
        /// Produces ESC 's' CR LF.
        /// </summary>
        public byte[] PrinterStatusQuery()
        {
            var data = TerminatorSequence;
            data.Insert(1, 0x73); // s
            return data.ToArray();
        }

        /// <summary>
        /// Needs at least nine bytes, otherwise IndexOutOfRangeException is thrown. 'Y' at index 0
        /// means ready, byte 1 is the error type, bytes 2 to 7 are the label count as ASCII digits,
        /// and 'Y' at index 8 flags an error.
        /// </summary>
        public PrinterStatus ParsePrinterStatusResponse(byte[] response)
        {
            var ready = response[0] == 0x59;
            var errorType = (ErrorType)response[1];
            int labelsPrinted = ParseInt(response.Skip(2).Take(6));
            var error = response[8] == 0x59;

            return new PrinterStatus(ready, errorType, labelsPrinted, error);
        }

        /// <summary>
        /// Folds ASCII digits with the most significant first, so "000123" gives 123. There is no
        /// sign handling.
        /// </summary>
        private static int ParseInt(IEnumerable<byte> digits)
        {
            int result = 0;
            foreach (var digit in digits)
            {
                result *= 10;
                result += digit - (byte)'0';
            }

            return result;
        }

        /// <summary>
        /// Produces 'v' CR LF.
        /// </summary>
        public byte[] PrinterFirmwareVersionQuery()
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x76); // v
            return data.ToArray();
        }

        /// <summary>
        /// Decodes UTF-8 and strips trailing NUL padding before matching; a string without the
        /// version pattern raises ApiException. Groups[2] is empty when there is no patch. The
        /// adjusted string drops the first five characters, plus the last eight and as many more as
        /// the patch number's length. Substring throws ArgumentOutOfRangeException if the string is
        /// too short for that.
        /// </summary>
        public FirmwareVersionInfo ParseFirmwareVersionResponse(byte[] response)
        {
            var rawString = Encoding.UTF8.GetString(response).TrimEnd((char)0);
            var match = VersionRegex.Match(rawString);
            if (!match.Success)
            {
                throw new ApiException(String.Format(CultureInfo.InvariantCulture, "Bad firmware version string format: '{0}'", rawString));
            }

            // Group[0] is the whole match.
            var versionNumber = match.Groups[1].Value;
            var patchVersionNumber = match.Groups[2].Value;
            var adjustedRawString = rawString.Substring(5, rawString.Length - 8 - patchVersionNumber.Length);

            return new FirmwareVersionInfo(versionNumber, adjustedRawString, patchVersionNumber);
        }

        /// <summary>
        /// Builds "A &lt;amount&gt;\r\n", so 25 gives "A 25\r\n".
        /// </summary>
        public byte[] AmountOfLabelCommand(int amount)
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x41); // A 
            data.Insert(1, 0x20); // (blank)
            InsertEncodedInt(amount, data, 2);
            return data.ToArray();
        }

        /// <summary>
        /// Writes x in decimal at the offset. Each digit is inserted at the same offset, lowest
        /// first, so earlier digits move right and the number reads most significant first. For 305
        /// the inserts are 5, then 0, then 3, giving "305". Zero skips the loop and needs its own
        /// '0', and negatives get a leading '-'. Math.Abs throws OverflowException for
        /// int.MinValue.
        /// </summary>
        private static void InsertEncodedInt(int x, IList<byte> dataToPrepare, int dataToPrepareOffset)
        {
            for (int remainder = Math.Abs(x); remainder != 0; remainder /= 10)
            {
                int digit = remainder % 10;
                dataToPrepare.Insert(dataToPrepareOffset, (byte)(digit + '0'));
                remainder -= digit;
            }

            if (x == 0)
            {
                // x == 0 is a special case
                dataToPrepare.Insert(dataToPrepareOffset, (byte)'0');
            }

            if (x < 0)
            {
                dataToPrepare.Insert(dataToPrepareOffset, (byte)'-');
            }
        }

        /// <summary>
        /// Builds "m m\r\n".
        /// </summary>
        public byte[] SetMillimetersUnitCommand()
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x6D); // m
            data.Insert(1, 0x20); // (blank)
            data.Insert(2, 0x6d); // m
            return data.ToArray();
        }

        /// <summary>
        /// Frames an image upload: "S INPUT&lt;name&gt;" and CR, then ESC '.', the image bytes,
        /// ESC, and finally ESC '!' CR LF. Every ESC byte inside the image is doubled. searchStart
        /// moves past both copies, so the inserted byte is not found again: 01 1B 02 becomes 01 1B
        /// 1B 02.
        /// </summary>
        public byte[] ReplaceMarkerContentCommand(string name, byte[] image)
        {
            var data = new List<byte>();

            var imageBytes = image.ToList();

            data.AddRange(Encoding.UTF8.GetBytes(String.Format(CultureInfo.InvariantCulture, "S INPUT{0}\x0D", name)));
            data.AddRange(new List<byte>() { 0x1B, 0x2E });
            int searchStart = 0;
            for (int pos; (pos = imageBytes.IndexOf(0x1B, searchStart)) != -1;) {
                searchStart = pos + 2;
                imageBytes.Insert(pos, 0x1B);
            }

            data.AddRange(imageBytes);
            data.Add(0x1b);
            data.AddRange(Encoding.UTF8.GetBytes("\x1B\x21\x0D\x0A"));
            return data.ToArray();
        }

        /// <summary>
        /// Produces "J\r\n".
        /// </summary>
        public byte[] NewJobCommand()
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x4a); // J
            return data.ToArray();
        }

        /// <summary>
        /// Starts from "H ,\r\n", puts speed before the comma and heat before CR LF, so speed 30
        /// with heat 5 gives "H 30,5\r\n". When either lower print head flag is set, ",S1" or ",S0"
        /// goes before CR LF. Enable wins when both flags are set.
        /// </summary>
        public byte[] PrintSpeedCommand(int speed, int heat, DeviceOptions deviceOptions)
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x48); // H
            data.Insert(1, 0x20); // (blank)
            data.Insert(2, 0x2c);  // ,

            InsertEncodedInt(speed, data, 2);
            InsertEncodedInt(heat, data, data.Count - 2);

            if (!deviceOptions.HasFlag(DeviceOptions.EnableLowerPrintHead) && !deviceOptions.HasFlag(DeviceOptions.DisableLowerPrintHead))
            {
                return data.ToArray();
            }

            var isCut = deviceOptions.HasFlag(DeviceOptions.EnableLowerPrintHead) ? (byte)0x31 : (byte)0x30; // 0 || 1
            // The three inserts share one index, so the reverse insert order leaves ',', 'S',
            // digit in that order.
            var index = data.Count - 2;
            data.Insert(index, isCut);
            data.Insert(index, 0x53); // S
            data.Insert(index, 0x2c);  // ,

            return data.ToArray();
        }

        /// <summary>
        /// Throws NotSupportedException when no service supports the media or the chosen one
        /// returns null. The length is adjusted by markerLengthAdjustment before formatting. The
        /// second length field is length plus GapX, so 30 and 2 give 32.
        /// </summary>
        public byte[] MarkerSizeCommand(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide,
            decimal contentStartHorizontalDelta, decimal markerLengthAdjustment, PointDescription pointDescription,
            DeviceOptions options)
        {
            var markerSizeData = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(mediaDimension))
                ?.CalculateMarkerSizeData(markerLength, mediaDimension, doubleSide, contentStartHorizontalDelta, pointDescription, options);
            if (markerSizeData == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Media {0} is not supported", mediaDimension.MediaType.Code));
            }
            markerSizeData.AdjustMarkerLength(markerLengthAdjustment);

            var commandToSend = doubleSide ?
                string.Format(CultureInfo.InvariantCulture, DoubleSideMarkerSizeCommandFormat, markerSizeData.Sensor,
                    markerSizeData.OffsetX, markerSizeData.OffsetY, markerSizeData.Length, markerSizeData.Length + markerSizeData.GapX,
                    markerSizeData.ProfileWidth) :
                string.Format(CultureInfo.InvariantCulture, MarkerSizeCommandFormat, markerSizeData.Sensor, markerSizeData.OffsetX,
                    markerSizeData.OffsetY, markerSizeData.Length, markerSizeData.Length + markerSizeData.GapX, markerSizeData.ProfileWidth,
                    markerSizeData.ProfileWidth + markerSizeData.GapY, markerSizeData.ColumnsNumber);
            return Encoding.UTF8.GetBytes(commandToSend);
        }

        /// <summary>
        /// Formats "IMAGE &lt;name&gt; &lt;x&gt; &lt;y&gt; &lt;rotation&gt; 1" ended by LF alone.
        /// Position and rotation come from the first supporting media service, and
        /// NotSupportedException is thrown if none supports the media.
        /// </summary>
        public byte[] MarkerContentCommand(string imageName, PointDescription pointDescription, IMediaDimension mediaDimension,
            bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment)
        {
            var mediaType = mediaDimension.MediaType.Code;
            var markerContentData = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(mediaDimension))
                ?.CalculateMarkerContentData(pointDescription, mediaDimension, doubleSide, markerNumber, markerArea, markerLengthAdjustment);
            if (markerContentData == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Media {0} is not supported", mediaType));
            }

            var commandToSend = string.Format(CultureInfo.InvariantCulture, "IMAGE {0} {1} {2} {3} 1\n", imageName, markerContentData.CoordinateX, markerContentData.CoordinateY, markerContentData.Rotation);
            return Encoding.UTF8.GetBytes(commandToSend);
        }

        /// <summary>
        /// In the command the image name comes before the file name, the reverse of the parameter
        /// order.
        /// </summary>
        public byte[] ReplaceFieldContents(string fileName, string imageName)
        {
            var commandToSend = string.Format(CultureInfo.InvariantCulture, "FIELD_CONTENT {0} {1} 0\n", imageName, fileName);
            return Encoding.UTF8.GetBytes(commandToSend);
        }

        public byte[] LineCommand(decimal horizontalPosition, decimal verticalPosition, int rotate, decimal length, decimal width)
        {
            var commandToSend = string.Format(CultureInfo.InvariantCulture, "LINE {0} {1} {2} {3} {4}\n",
                horizontalPosition, verticalPosition, rotate, length, width);
            return Encoding.UTF8.GetBytes(commandToSend);
        }

        /// <summary>
        /// Returns a fresh "C ,1\r\n"; callers insert their field at offset 2, just before the
        /// comma.
        /// </summary>
        private static IList<byte> CutCommandData()
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x43); // C
            data.Insert(1, 0x20); // (blank)
            data.Insert(2, 0x2c);  // ,
            data.Insert(3, 0x31); // 1
            return data;
        }

        /// <summary>
        /// Appends one C command per requested option, in the order amount, start, end, perforate.
        /// Amount 3 with onEnd gives "C 3,1\r\n" then "C e,1\r\n". An amount of zero or less with
        /// all flags false yields an empty array.
        /// </summary>
        public byte[] CutCommand(int amount, bool onStart, bool onEnd, bool perforate)
        {
            var data = new List<byte>();
            if (amount > 0)
            {
                var cutAmount = CutCommandData();
                InsertEncodedInt(amount, cutAmount, 2);
                data.AddRange(cutAmount);
            }

            if (onStart)
            {
                var cutStart = CutCommandData();
                cutStart.Insert(2, 0x73); // s
                data.AddRange(cutStart);
            }

            if (onEnd)
            {
                var cutEnd = CutCommandData();
                cutEnd.Insert(2, 0x65); // e
                data.AddRange(cutEnd);
            }

            if (perforate)
            {
                var perforation = CutCommandData();
                perforation.Insert(2, 0x70); // p
                data.AddRange(perforation);
            }

            return data.ToArray();
        }

        /// <summary>
        /// Produces "O X\r\n".
        /// </summary>
        public byte[] FlipLabelCommand()
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x4F); // O
            data.Insert(1, 0x20); // (blank)
            data.Insert(2, 0x58); //X
            return data.ToArray();
        }

        public byte[] FeedCommand()
        {
            var data = TerminatorSequence;
            data.Insert(1, 0x66); // f
            return data.ToArray();
        }

        /// <summary>
        /// Produces "O D\r\n".
        /// </summary>
        public byte[] BackFeedOptionCommand()
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x4f); //O
            data.Insert(1, 0x20); // (blank)
            data.Insert(2, 0x44); //D
            return data.ToArray();
        }

        /// <summary>
        /// Digits follow 'C' with no separator, so depth 4 gives "O C4\r\n".
        /// </summary>
        public byte[] CutDepthCommand(int depth)
        {
            var data = LineTerminatorSequence;
            data.Insert(0, 0x4f); // O
            data.Insert(1, 0x20); // (blank)
            data.Insert(2, 0x43); // C
            InsertEncodedInt(depth, data, 3);
            return data.ToArray();
        }

        /// <summary>
        /// Ends with ESC '!' CR LF, the same closing as the image upload.
        /// </summary>
        public byte[] RemoveAllPngImagesFromPrinterMemoryCommand()
        {
            string commandToSend = "0 PNG_IMAGE \x1B\x21\x0D\x0A";
            return Encoding.UTF8.GetBytes(commandToSend);
        }

        /// <summary>
        /// Produces ESC 'z' CR LF.
        /// </summary>
        public byte[] PrinterExtendedStatusQuery() {
            var data = TerminatorSequence;
            data.Insert(1, 0x7A);
            return data.ToArray();
        }
        /// <summary>
        /// Needs at least two bytes; each flag is true only when its byte equals 'Y'.
        /// </summary>
        public ExtendedPrinterStatus ParseExtendedPrinterStatusResponse(byte[] response) {
            return new ExtendedPrinterStatus(response[0] == 0x59, response[1] == 0x59);
        }
    }
}
