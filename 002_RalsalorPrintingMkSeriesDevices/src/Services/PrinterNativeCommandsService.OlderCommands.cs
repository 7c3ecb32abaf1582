/*
 * Builds raw ASCII command strings for print speed, marker size and image placement. The speed
 * command is spliced together digit by digit in a CR LF terminated byte list. The size and image
 * commands are formatted with invariant culture, so decimals use a dot, and then encoded as UTF-8.
 * Both of those take their numbers from the first media command service that supports the media
 * dimension, and throw NotSupportedException when none does.
 */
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
    /// <summary>
    /// The older command forms: the speed command without device options, the size command that
    /// names the media type and the "I:" image placement without a length adjustment.
    /// </summary>
    internal partial class PrinterNativeCommandsService
    {
        private const string MarkerSizeFormat = "S {0}; {1},{2},{3},{4},{5},{6},{7}\r\n";
        private const string MarkerSizeFormatDh = "S {0}; {1},{2},{3},{4},{5}\r\n";

        private static IList<byte> EmptyCommand
        {
            // A fresh CR LF list is built on every read, so each command inserts into its own
            // copy.
            get { return new List<byte> { 0x0D, 0x0A }; }
        }

        /// <summary>
        /// Each digit is inserted at the same index, least significant first, so later digits push
        /// earlier ones right: 305 at index 2 inserts 5, then 0, then 3, giving "305". The sign
        /// goes in last, so it lands in front.
        /// </summary>
        private static void AppendAmount(int amount, IList<byte> query, int index)
        {
            for (var item = Math.Abs(amount); item != 0; item /= 10)
            {
                var b = item % 10;
                query.Insert(index, (byte)(b + 48));
                item -= b;
            }

            // The digit loop inserts nothing for zero, so the single digit is added here.
            if (amount == 0)
                query.Insert(index, (byte)'0');

            if (amount < 0)
                query.Insert(index, (byte)'-');
        }

        /* 
        H <sp><speedvalue>,<heatvalue><CR><LF>
        Command sets the Print Speed and Heat of the thermal print head
        */
        public byte[] PrintSpeedCommand(int speed, int heat)
        {
            // The list starts as "H ,\r\n". Speed goes in front of the comma at index 2 and heat
            // goes in front of the CR LF, so speed 4 and heat 10 give "H 4,10\r\n".
            var result = EmptyCommand;
            result.Insert(0, (byte)'H');
            result.Insert(1, (byte)' ');
            result.Insert(2, (byte)',');

            AppendAmount(speed, result, 2);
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

            // The double-sided form has six values and stops after the profile width; in both
            // forms the fifth value is length plus horizontal gap. The single-sided form adds
            // profile width plus vertical gap and the column count.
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
            var markerContentData = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(mediaDimension))?.CalculateMarkerContentData(pointDescription, mediaDimension, doubleSide, markerNumber, markerArea, decimal.Zero);
            if (markerContentData == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Media type: '{0}' not supported.", mediaType));
            }

            // The image name appears both after "I:" and at the end, e.g. "image" at 10, 20 with
            // rotation 0 gives "I:image;10,20,0;image\r\n".
            var command = string.Format(CultureInfo.InvariantCulture, "I:{0};{1},{2},{3};{0}\r\n", imageName, markerContentData.CoordinateX, markerContentData.CoordinateY, markerContentData.Rotation);
            return Encoding.UTF8.GetBytes(command);
        }
    }
}
