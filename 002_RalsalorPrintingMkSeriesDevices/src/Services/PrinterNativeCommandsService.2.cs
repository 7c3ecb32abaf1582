using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Responses;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    internal class PrinterNativeCommandsService : IPrinterNativeCommandsService
    {
        private readonly IMediaCommandService[] _mediaCommandServices;

        /// <summary>
        /// The single-sided format sends seven numbers after the sensor, while the DH format sends
        /// five, with no pitch Y or column count.
        /// </summary>
        private const string MarkerSizeFormat = "S {0}; {1},{2},{3},{4},{5},{6},{7}\r\n";
        private const string MarkerSizeFormatDh = "S {0}; {1},{2},{3},{4},{5}\r\n";

        public PrinterNativeCommandsService(IMediaCommandService[] mediaCommandServices)
        {
            _mediaCommandServices = mediaCommandServices;
        }

        /// <summary>
        /// A fresh list is returned on each call, so callers can insert into it without changing
        /// later commands.
        /// </summary>
        private static IList<byte> EmptyEscCommand
        {
            get { return new List<byte> { 0x1B, 0x0D, 0x0A }; }
        }

        private static IList<byte> EmptyCommand
        {
            get { return new List<byte> { 0x0D, 0x0A }; }
        }

        /* 
        Native command:
        <ESC>s<CR><LF>

        Response should be like this:
        Y/N<CHR:2><CHR:2,N*8>Y/N
        Y = Printer ready to work.
        N = Printer is performing an operation.
        */
        public byte[] PrinterStatusQuery()
        {
            var result = EmptyEscCommand;
            result.Insert(1, (byte) 's');

            return result.ToArray();
        }

        public PrinterStatus ParsePrinterStatusResponse(byte[] response)
        {
            // The parser expects at least 9 bytes: a ready flag, an error byte, six ASCII digits
            // of ribbon information, and a head flag. A shorter reply throws
            // IndexOutOfRangeException.
            var isReady = response[0] == (byte)'Y';
            var errorType = (ErrorType)response[1];
            // Bytes 2 to 7 are read as ASCII digits, so "000123" gives 123. Non-digit bytes are
            // not rejected and will skew the value.
            var ribbonInfo = ToInt(response.Skip(2).Take(6));
            var isPrintHeadOpen = response[8] == (byte)'Y';

            return new PrinterStatus(isReady, errorType, ribbonInfo, isPrintHeadOpen);
        }

        private static int ToInt(IEnumerable<byte> number)
        {
            // This is decimal accumulation: 48 is the ASCII code for '0'.
            return number.Aggregate(0, (current, codeUnit) => (current * 10) + (codeUnit - 48));
        }

        /* 
        Request: 
        v<CR><LF>
        Response: 
        <CR><LF>10.18 V 66(VTP4).60DPMM<DE>
        */

        static readonly Regex FirmwareRegex = new Regex("^(\\d.\\d{2}).*\\((.*)\\)");

        public byte[] PrinterFirmwareVersionQuery()
        {
            var result = EmptyCommand;
            result.Insert(0, (byte)'v');

            return result.ToArray();
        }

        public FirmwareVersionInfo ParseFirmwareVersionResponse(byte[] response)
        {
            // The decoded string is trimmed of trailing NUL padding so the regex and the length
            // arithmetic below only see the reply text.
            var str = Encoding.UTF8.GetString(response).TrimEnd('\0');

            var match = FirmwareRegex.Match(str);
            if (!match.Success)
            {
                throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Unable to parse firmware version : '{0}'", str));
            }

            var version = match.Groups[1].Value;
            var dpi = match.Groups[2].Value;
            // The ticket starts at index 5 and excludes the last 8 + dpi.Length characters. If the
            // reply is shorter than that, Substring throws ArgumentOutOfRangeException.
            var ticket = str.Substring(5, str.Length - (8 + dpi.Length));

            return new FirmwareVersionInfo(version, ticket, dpi);
        }

        /*
        A xxxx<CR><LF>
        Command sets printer to print one set of labels.
        A Command takes one parameter, ASCII numbers to a total of up to four digits.
        The possible values of X range from 1 to 9999

        A 1234
        */
        public byte[] AmountOfLabelCommand(int amount)
        {
            var query = EmptyCommand;
            query.Insert(0, (byte)'A');
            query.Insert(1, (byte)' ');

            AppendAmount(amount, query, 2);

            return query.ToArray();
        }

        /// <summary>
        /// Inserts the decimal digits of amount at index. Each digit is inserted at the same index,
        /// least significant first, so the digits end up in the right order. For example, 123
        /// inserts 3, then 2, then 1, which reads "123".
        /// </summary>
        private static void AppendAmount(int amount, IList<byte> query, int index)
        {
            for (var item = Math.Abs(amount); item != 0; item /= 10)
            {
                var b = item % 10;
                query.Insert(index, (byte)(b + 48));
                // Taking away the remainder before dividing by 10 does not change the quotient;
                // the loop would behave the same without this line.
                item -= b;
            }

            // Zero produces no digits in the loop, so it is written out explicitly.
            if (amount == 0)
                query.Insert(index, (byte)'0');

            // The minus sign goes in last at the same index, which puts it before the digits.
            if (amount < 0)
                query.Insert(index, (byte)'-');
        }

        /*
        m m<CR><LF>
        Command sets the unit of measure as millimeters.
        C-R8 and S commands that are sent to a printer after executing this command will be processed as millimeters.

        m m
        */
        public byte[] SetMillimetersUnitCommand()
        {
            var result = EmptyCommand;
            result.Insert(0, (byte)'m');
            result.Insert(1, (byte)' ');
            result.Insert(2, (byte)'m');

            return result.ToArray();
        }

        /*
        d PNG;<sp><block><CR><LF>
        <ESC><’.’>
        <image><ESC><ESC>
        <Repeat of ‘<ESC><ESC>’ 0 or more times><’.’><CR><LF>

        Image ID is specified at <block>.
        Begin download image data after <ESC>+<’.’> characters, then
        send twice <ESC> characters to download <ESC> control code data.
        End downloading image data by <ESC>+<’.’> characters.

        Conditions of use
        a Image size that can be received one time is up to 150,000 pixels (W x H).
        b Image size that can be saved is up to 800,000 pixels (W x H) in total of printer internal memory.
        c Max of 50 identifiers can be downloaded up to 60 characters each.
        d Commands can continue even after disconnection.
        e Image that is unfinished to download will be cancelled by disconnection.

        d PNG;abc<CR><LF>
        <PNG BINARY>
        .<CR><LF>
        */
        public byte[] ReplaceMarkerContentCommand(string name, byte[] image)
        {
            var result = new List<byte>();

            var downloadPngImageQuery = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, "d PNG;{0}\r\n", name));
            var downloadPngImageMessage = new List<byte>() { 0x1B, 0x2E };

            // Each 0x1B in the image is doubled, as the protocol requires, so that data bytes are
            // not taken as ESC control codes. The index then moves 2 past the pair to avoid
            // doubling the same byte forever.
            var reUsedPngImageData = image.ToList();
            var escSignIndex = 0;
            while ((escSignIndex = reUsedPngImageData.IndexOf(0x1B, escSignIndex)) != -1)
            {
                escSignIndex = escSignIndex + 2;
                reUsedPngImageData.Insert(escSignIndex - 2, 0x1B);
            }

            downloadPngImageMessage.AddRange(reUsedPngImageData);
            // With the next line this gives ESC followed by '.', which ends the download.
            downloadPngImageMessage.Add(0x1B);

            result.AddRange(downloadPngImageQuery);
            result.AddRange(downloadPngImageMessage);
            result.AddRange(Encoding.UTF8.GetBytes(".\r\n"));

            return result.ToArray();
        }

        /* 
        J<CR><LF>
        Command deletes all-size of background data in buffer.
        */
        public byte[] NewJobCommand()
        {
            var result = EmptyCommand;
            result.Insert(0, (byte)'J');

            return result.ToArray();
        }

        /* 
        H <sp><speedvalue>,<heatvalue><CR><LF>
        Command sets the Print Speed and Heat of the thermal print head
        */
        public byte[] PrintSpeedCommand(int speed, int heat)
        {
            var result = EmptyCommand;
            result.Insert(0, (byte)'H');
            result.Insert(1, (byte)' ');
            // The comma is placed first. Speed is inserted before it at index 2, and heat goes
            // just before CR LF, giving "H 5,3\r\n".
            result.Insert(2, (byte)',');

            AppendAmount(speed, result, 2);
            // The index is the position just before the trailing CR LF, after speed has been
            // inserted.
            AppendAmount(heat, result, result.Count - 2);

            return result.ToArray();
        }

        /*
        S <sn+zr+space+value><space> <off-X+space>, <off-Y+space>, <Len+space>, <GAP+space>, <PWX+space>, <PWG+space>, <Col><CR><LF>
        S 2;  0, 0, 420, 467, 417, 0, 0
        */
        public byte[] MarkerSizeCommand(decimal markerLength, IMediaDimension mediaDimension, string mediaType, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            var service = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(mediaDimension));
            var markerData = service?.CalculateMarkerSizeData(markerLength, mediaDimension, doubleSide, contentStartHorizontalDelta, pointDescription, options);
            if (markerData == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Media type: '{0}' not supported.", mediaDimension.MediaType.Code));
            }

            // Both layouts send Length + GapX as the pitch. For a length of 420 and a gap of 47,
            // the pitch is 467.
            var parameters = doubleSide
                ? string.Format(CultureInfo.InvariantCulture, MarkerSizeFormatDh, markerData.Sensor, markerData.OffsetX,
                    markerData.OffsetY, markerData.Length, markerData.Length + markerData.GapX,
                    markerData.ProfileWidth)
                : string.Format(CultureInfo.InvariantCulture, MarkerSizeFormat, markerData.Sensor, markerData.OffsetX,
                    markerData.OffsetY, markerData.Length, markerData.Length + markerData.GapX, markerData.ProfileWidth, markerData.ProfileWidth + markerData.GapY, markerData.ColumnsNumber);

            return Encoding.UTF8.GetBytes(parameters);
        }

        public byte[] MarkerContentCommand(string imageName, PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea)
        {
            var mediaType = mediaDimension.MediaType.Code;
            var markerContentData = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(mediaDimension))?.CalculateMarkerContentData(pointDescription, mediaDimension, doubleSide, markerNumber, markerArea);
            if (markerContentData == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Media type: '{0}' not supported.", mediaType));
            }

            var command = string.Format(CultureInfo.InvariantCulture, "I:{0};{1},{2},{3};{0}\r\n", imageName, markerContentData.CoordinateX, markerContentData.CoordinateY, markerContentData.Rotation);
            return Encoding.UTF8.GetBytes(command);
        }

        public byte[] ReplaceFieldContents(string fileName, string imageName)
        {
            // Image name and file name appear in the reverse of the parameter order.
            var command = string.Format(CultureInfo.InvariantCulture, "R{0};{1}\r\n", imageName, fileName);
            return Encoding.UTF8.GetBytes(command);
        }

        /* 
        G <X>,<Y>,<R>;L:<L>,<W><CR><LF>
        */
        public byte[] LineCommand(decimal horizontalPosition, decimal verticalPosition, int rotate, decimal length, decimal width)
        {
            var command = string.Format(CultureInfo.InvariantCulture, "G {0},{1},{2};L:{3},{4}\r\n", horizontalPosition,
                verticalPosition, rotate, length, width);

            return Encoding.UTF8.GetBytes(command);
        }

        /*
        C <sp><code>,1<CR><LF>
        Commands sequences determine the cut mode for the printer.

        <code>: amount of labels between cuts, or
        s: CUT at the START of the label
        e: CUT at the END of the label
        p: PERFORATION
        */
        private static IList<byte> CutCommand()
        {
            // The base is "C ,1\r\n". Callers insert the mode or the count at index 2, just before
            // the comma.
            var command = EmptyCommand;
            command.Insert(0, (byte)'C');
            command.Insert(1, (byte)' ');
            command.Insert(2, (byte)',');
            command.Insert(3, (byte)'1');

            return command;
        }

        public byte[] CutCommand(int amount, bool onStart, bool onEnd, bool perforate)
        {
            var command = new List<byte>();

            // A zero or negative amount sends no count command. Each enabled flag adds its own C
            // line, in the order count, start, end, perforate.
            if(amount > 0)
            {
                var cutEachLabelCommand = CutCommand();
                AppendAmount(amount, cutEachLabelCommand, 2);

                command.AddRange(cutEachLabelCommand);
            }

            if(onStart)
            {
                var cutOnStartCommand = CutCommand();
                cutOnStartCommand.Insert(2, (byte)'s');

                command.AddRange(cutOnStartCommand);
            }

            if(onEnd)
            {
                var cutOnEndCommand = CutCommand();
                cutOnEndCommand.Insert(2, (byte)'e');

                command.AddRange(cutOnEndCommand);
            }

            if(perforate)
            {
                var perforateCommand = CutCommand();
                perforateCommand.Insert(2, (byte)'p');

                command.AddRange(perforateCommand);
            }

            return command.ToArray();
        }

        /*
        <ESC>f<CR><LF>
        Command advances material up to the next label.
        */
        public byte[] FeedCommand()
        {
            var result = EmptyEscCommand;
            result.Insert(1, (byte)'f');

            return result.ToArray();
        }

        /*
        O <Spase> D<CR><LF>
        Command opens the cutter after cutting ribbon
        */
        public byte[] BackFeedOptionCommand()
        {
            var result = EmptyCommand;
            result.Insert(0, (byte)'O');
            result.Insert(1, (byte)' ');
            result.Insert(2, (byte)'D');

            return result.ToArray();
        }

        /*
        O <sp>C<DepthValue><CR><LF>
        Command sets the CUT DEPTH when CUT Is executed.
        */
        public byte[] CutDepthCommand(int depth)
        {
            var result = EmptyCommand;
            result.Insert(0, (byte)'O');
            result.Insert(1, (byte)' ');
            result.Insert(2, (byte)'C');

            AppendAmount(depth, result, 3);

            return result.ToArray();
        }

        /*
        e PNG;*<sp><CR><LF>
        Erase d-series commands data
        */
        public byte[] RemoveAllPngImagesFromPrinterMemoryCommand()
        {
            return Encoding.UTF8.GetBytes("e PNG;* \r\n");
        }

        /* 
        Native command:
        <ESC>z<CR><LF>

        Response should be like this:
        Y/N Y/N
        First: Y = Printer ready
        Second: Y = Print head open
        */
        public byte[] PrinterExtendedStatusQuery()
        {
            var result = EmptyEscCommand;
            result.Insert(1, (byte)'z');

            return result.ToArray();
        }

        /// <summary>
        /// The parser expects at least 2 bytes. The "Y/N Y/N" layout in the comment above has a
        /// space at index 1, and this code does not skip it.
        /// </summary>
        public ExtendedPrinterStatus ParseExtendedPrinterStatusResponse(byte[] response)
        {
            var isReady = response[0] == (byte)'Y';
            var isPrintHeadOpen = response[1] == (byte)'Y';

            return new ExtendedPrinterStatus(isReady, isPrintHeadOpen);
        }
    }
}
