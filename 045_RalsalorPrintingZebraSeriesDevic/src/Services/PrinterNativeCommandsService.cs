/*
 * Builds the raw byte sequences for printer control commands and parses two kinds of printer
 * reply. Each command method either returns a fixed byte array or formats a command prefix with
 * its arguments into a string, then casts each character to one byte. Several setters check their
 * arguments first and throw ArgumentException before building anything. The only shared state is
 * read-only: the back-feed code map, the allowed speed list, the image field separator, and the
 * NewLine property, which creates a new list on every call so callers may change it. The two
 * parsers read one reply as comma-separated fields and the other at fixed byte offsets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Responses;
using JetBrains.Annotations;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class PrinterNativeCommandsService : IPrinterNativeCommandsService
    {
        #region Private Fields

        private const char CommaSeparator = ',';
        /// <summary>
        /// These two characters end the print mode, label width, label height and label shift
        /// commands, so those arrays finish with a line break and the other setters do not.
        /// </summary>
        private const char CarriageReturn = '\r';
        private const char LineFeed = '\n';
        /// <summary>
        /// Maps each BackFeed member to the code letter sent after the back-feed prefix; a member
        /// missing from this map makes ChangeBackFeedSequence throw.
        /// </summary>
        private readonly Dictionary<BackFeed, string> backFeedCodes = new Dictionary<BackFeed, string>
        {
            {BackFeed.A, "A"},
            {BackFeed.B, "B"},
            {BackFeed.N, "N"},
            {BackFeed.O, "O"},
            {BackFeed.Percentage10, "R"},
            {BackFeed.Percentage20, "T"},
            {BackFeed.Percentage30, "U"},
            {BackFeed.Percentage40, "Y"},
            {BackFeed.Percentage50, "Z"},
            {BackFeed.Percentage60, "a"},
            {BackFeed.Percentage70, "b"},
            {BackFeed.Percentage80, "c"},
            {BackFeed.Percentage90, "d"},
        };

        /// <summary>
        /// Speeds accepted by PrintSpeed for both print and slew; 1, 7 and anything above 12 are
        /// rejected.
        /// </summary>
        private readonly int[] validSpeeds = new[] { 2, 3, 4, 5, 6, 8, 9, 10, 11, 12 };

        /// <summary>
        /// Appended right after the image data in ImageCommand to close that field.
        /// </summary>
        private readonly byte[] fieldSeparator = new byte[] { 94, 70, 83 };

        /// <summary>
        /// Returns a new two-byte list on each read, so a caller can insert into or append to it
        /// without altering what later callers get.
        /// </summary>
        private static IList<byte> NewLine
        {
            get
            {
                return new List<byte> { 13, 10 };
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Host Status Query
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] HostStatusQuery()
        {
            // Starts from the two line-ending bytes so that the three inserts below put the query
            // bytes in front of them.
            var filter = NewLine;

            // Inserting at indexes 0, 1 and 2 in turn keeps the three bytes in this order, giving
            // a five-byte array that ends with the line ending.
            filter.Insert(0, 126);
            filter.Insert(1, 72);
            filter.Insert(2, 83);

            return filter.ToArray();
        }

        /// <summary>
        ///     Host Identification
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] HostInfoQuery()
        {
            // Same five-byte layout as HostStatusQuery; only the third byte differs.
            var filter = NewLine;

            filter.Insert(0, 126);
            filter.Insert(1, 72);
            filter.Insert(2, 73);

            return filter.ToArray();
        }

        /// <summary>
        ///     Start Print Frame
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] StartFrame()
        {
            return new byte[] { 94, 88, 65 };
        }

        /// <summary>
        ///     End Printing Frame
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] EndFrame()
        {
            // Unlike StartFrame, this ends with the same two line-ending bytes that NewLine holds.
            return new byte[] { 94, 88, 90, 13, 10 };
        }

        /// <summary>
        ///     Tear Off Position
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] TearOffPosition(int value)
        {
            // Checks the range before formatting, so ±120 are the outer values that still pass.
            if (value > 120 || value < -120)
                throw new ArgumentException("Value must be between -120 and 120", "value");

            // The "000" format pads to three digits and keeps the sign, so 5 becomes "~TA005" and
            // -5 becomes "~TA-005".
            return string.Format("~TA{0:000}", value)
                .Select(x => (byte) x)
                .ToArray();
        }

        /// <summary>
        /// Change Back Feed Sequence 
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] ChangeBackFeedSequence(BackFeed value)
        {
            // The dictionary indexer throws KeyNotFoundException for any BackFeed value that has
            // no entry in backFeedCodes, for example an integer cast to the enum.
            return (string.Format("~JS{0}", backFeedCodes[value]))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        /// Label Top
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] LabelTop(int value)
        {
            if (value > 120 || value < -120)
                throw new ArgumentException("Value must be between -120 and 120", "value");

            // Uses the same three-digit padding as TearOffPosition, so 12 is sent as "~TO012".
            return string.Format("~TO{0:000}", value)
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Media Tracking
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] MediaTracking(Model.MediaTracking value)
        {
            // Sends the enum's numeric value as a single character code, so each MediaTracking
            // member's value must be the character the printer expects.
            return (string.Format("~JM{0}", (char)value))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     MediaType
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] MediaType(bool isDirectThermal)
        {
            var media = isDirectThermal ? 'D' : 'T';
            // A fixed three-byte prefix followed by one mode letter, 'D' when isDirectThermal is
            // true and 'T' otherwise.
            return new byte[] { 94, 77, 84, (byte)media };
        }

        /// <summary>
        ///     Print Orientation
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] PrintOrientation(bool invert)
        {
            return (string.Format("^PO{0}", invert ? 'Y' : 'N'))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Printing Mirror Image of Label
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] PrintingMirrorImageOfLabel(bool mirror)
        {
            return (string.Format("^PM{0}", mirror ? 'Y' : 'N'))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Label Home
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] LabelHome(int x, int y)
        {
            // Both coordinates must lie in 0 to 32000, and x is checked before y.
            if (x > 32000 || x < 0)
                throw new ArgumentException("Value must be between 0 and 32000", "horizontalCoordinate");

            if (y > 32000 || y < 0)
                throw new ArgumentException("Value must be between 0 and 32000", "verticalCoordinate");

            // No padding is applied, so x 10 and y 250 produce "^LH10,250".
            return (string.Format("^LH{0},{1}", x, y))
                .Select(v => (byte)v)
                .ToArray();
        }

        /// <summary>
        ///     Set Dots per Millimeter
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] SetDotsPerMm()
        {
            return new byte[] { 94, 74, 77, 65 };
        }

        /// <summary>
        /// Print Speed
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] PrintSpeed(int printSpeed, int slewSpeed)
        {
            // Both arguments must appear in validSpeeds; printSpeed is checked first, so a call
            // with 7 and 20 reports printSpeed.
            if (!validSpeeds.Contains(printSpeed))
                throw new ArgumentException("Value must be valid", "printSpeed");

            if (!validSpeeds.Contains(slewSpeed))
                throw new ArgumentException("Value must be valid", "slewSpeed");

            // For example, speeds 4 and 6 produce "^PR4,6".
            return (string.Format("^PR{0},{1}", printSpeed, slewSpeed))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Set Darkness
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] SetDarkness(int darknessLevel)
        {
            // Accepts 0 to 30 inclusive.
            if (darknessLevel > 30 || darknessLevel < 0)
                throw new ArgumentException("Value must be between 0 and 30", "darknessLevel");

            // The level is not padded, so 5 is sent as "~SD5" and 25 as "~SD25".
            return (string.Format("~SD{0}", darknessLevel))
                .Select(v => (byte)v)
                .ToArray();
        }

        /// <summary>
        ///     Configuration Update
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] ConfigurationUpdate()
        {
            return new byte[] { 94, 74, 85, 83 };
        }

        /// <summary>
        ///     Label Reverse Print
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] LabelReversePrint(bool reverse)
        {
            return (string.Format("^LR{0}", reverse ? 'Y' : 'N'))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Change International Font/Encoding
        /// </summary> 
		[NotNull]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public byte[] ChangeInternationalEncoding()
        {
            return new byte[] { 94, 67, 73, 48 };
        }

        /// <summary>
        ///     Line Command
        /// </summary> 
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] LineCommand(int x, int y, int length)
        {
            // Places a field at x,y, draws a box whose width is length with fixed values of 3 for
            // the other two box parameters, then closes the field; none of the three arguments is
            // range-checked.
            return (string.Format("^FT{0},{1}^GB{2},3,3^FS", x, y, length))
                .Select(value => (byte)value)
                .ToArray();
        }

        /// <summary>
        ///     Set print quantity value
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] SetPrintQuantity(int quantity)
        {
            // The quantity goes out unchecked, so zero or a negative number is formatted as is,
            // for example "^PQ-1".
            return (string.Format("^PQ{0}", quantity))
                .Select(value => (byte)value)
                .ToArray();
        }

        /// <summary>
        ///     Set print mode value
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] SetPrintMode(PrintMode value)
        {
            // PrintMode.None is replaced with PrintMode.T, so the command always carries a mode
            // character.
            if (value == PrintMode.None)
                value = PrintMode.T;

            // As in MediaTracking, the enum's numeric value is sent as a character code, followed
            // by the carriage return and line feed.
            return (string.Format("^MM{0}{1}{2}", (char)value, CarriageReturn, LineFeed))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Set label width value
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] SetLabelWidth(int width)
        {
            // The width is written unpadded and unchecked, then followed by the line break.
            return (string.Format("^PW{0}{1}{2}", width, CarriageReturn, LineFeed))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Set label height value
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] SetLabelHeight(int height)
        {
            // The height is written unpadded and unchecked, then followed by the line break.
            return (string.Format("^ML{0}{1}{2}", height, CarriageReturn, LineFeed))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Label shift
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] LabelShift(int value)
        {
            // Allows -9999 to 9999; the sign is kept in the output, so -40 gives "^LS-40" plus the
            // line break.
            if (value > 9999 || value < -9999)
                throw new ArgumentException("N must be between -9999 and 9999", "value");

            return (string.Format("^LS{0}{1}{2}", value, CarriageReturn, LineFeed))
                .Select(x => (byte)x)
                .ToArray();
        }

        /// <summary>
        ///     Image command
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] ImageCommand(int x, int y, int width, int height, int lineSize, byte[] image)
        {
            // The header names ASCII hex data (A) and ends with the separator before the data.
            var command = string.Format("^FX^FO{0},{1}^GFA,{2},{3},{4},", new object[] { x, y, width, height, lineSize }).Select(value => (byte)value).ToList();

            // The image bytes are copied after the header unchanged; a null image makes AddRange
            // throw ArgumentNullException.
            command.AddRange(image);
            // The separator comes after the data and before the line ending, so the result is
            // header, data, separator and the two line-ending bytes.
            command.AddRange(fieldSeparator);
            command.AddRange(NewLine);

            return command.ToArray();
        }

        /// <summary>
        ///     Adds a new empty line.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        [NotNull]
        public byte[] AddNewLine()
        {
            // Returns a new two-byte array each time, built from a fresh NewLine list.
            return NewLine.ToArray();
        }

        /// <summary>
        /// Parses the host info response.
        /// </summary>
        /// <param name="response">The host info response from printer</param>
        /// <returns>The parsed response data</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public HostInfo ParseHostInfoResponse([NotNull] byte[] response)
        {
            // Reading starts at index 1, so byte 0 of the reply is never part of a field.
            var startIndex = 1;
            // Only the first three comma-separated fields are read; anything after the third comma
            // is ignored.
            string[] lines = new string[3];

            // Each pass finds the next comma (byte 44) and steps back one byte, so index is the
            // last byte of the field; e.g. with startIndex 1 and a comma at 4, index is 3 and the
            // field covers bytes 1 to 3.
            for (var i = 0; i < 3; i++)
            {
                // find index of a comma
                var index = Array.FindIndex(response, startIndex, item => item.Equals(44)) - 1;
                // A missing comma gives FindIndex -1 and index -2, and a comma directly at
                // startIndex makes index one below startIndex; both cases, including an empty
                // field, return null.
                if (index < 0 || index < startIndex)
                    return null;

                // The field bytes are decoded as ASCII, and surrounding whitespace is removed
                // before storing.
                lines[i] = System.Text.Encoding.ASCII.GetString(response, startIndex, (index - startIndex + 1)).Trim();

                // Moves past the comma at index + 1; in the example above the next field starts at
                // 5, so the third field also needs a comma after it.
                startIndex = index + 2; // skip comma
            }

            // The third field must be a whole number; any other text makes int.Parse throw
            // FormatException instead of returning null.
            var resBufferSize = int.Parse(lines[2]);

            // The first two fields are passed as text and the third as the parsed buffer size.
            return new HostInfo(lines[0], lines[1], resBufferSize);
        }

        /// <summary>
        /// Parses the host status response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>
        /// The parsed response data
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "byte", Justification = "Untrusted user input validation")]
        public HostStatus ParseHostStatusResponse([NotNull] byte[] response)
        {
            // Buffers for the eight-byte label position and the three-byte batch quantity, both
            // copied from fixed offsets.
            byte[] position = new byte[8];
            // No length check is made, so a reply shorter than 63 bytes throws when reading the
            // flags or copying the position bytes at 55 to 62.
            byte[] quantity = new byte[3];

            // position 7
            bool isMediaOut = response[5] == 49;

            // position 10
            bool isRibbonOut = response[7] == 49;

            // position 21
            bool isHeadOpen = response[18] == 49;

            // position 46
            bool isPrintingPaused = response[43] == 49;

            // position 48
            bool isHeadOverTemp = response[45] == 49;

            // label position
            Array.Copy(response, 55, position, 0, 8);
            // batch label quantity
            Array.Copy(response, 14, quantity, 0, 3);

            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(position);
                Array.Reverse(quantity);
            }

            // Both numeric fields must hold digit text; anything else makes int.Parse throw
            // FormatException.
            var intPosition = int.Parse(System.Text.Encoding.ASCII.GetString(position));
            var intQuantity = int.Parse(System.Text.Encoding.ASCII.GetString(quantity));

            // Each flag is true only when its byte equals 49, and any other value at that offset
            // counts as false.
            return new HostStatus(isMediaOut, isHeadOpen, isHeadOverTemp, isPrintingPaused, isRibbonOut, intPosition, intQuantity);
        }

        #endregion
    }
}
