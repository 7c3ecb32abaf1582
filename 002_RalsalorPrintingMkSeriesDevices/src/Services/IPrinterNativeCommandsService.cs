/*
 * Contract for the MK-series native command set, where each command method returns the raw bytes
 * to send to the printer. The status, extended status and firmware version queries are each paired
 * with a parser that turns a raw byte response into a typed result.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Responses;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPrinterNativeCommandsService
    {
        byte[] PrinterStatusQuery();

        byte[] PrinterExtendedStatusQuery();

        byte[] PrinterFirmwareVersionQuery();

        PrinterStatus ParsePrinterStatusResponse(byte[] response);

        ExtendedPrinterStatus ParseExtendedPrinterStatusResponse(byte[] response);

        FirmwareVersionInfo ParseFirmwareVersionResponse(byte[] response);

        byte[] AmountOfLabelCommand(int amount);

        byte[] CutDepthCommand(int depth);

        byte[] SetMillimetersUnitCommand();

        byte[] ReplaceMarkerContentCommand(string name, byte[] image);

        byte[] NewJobCommand();

        byte[] RemoveAllPngImagesFromPrinterMemoryCommand();

        byte[] PrintSpeedCommand(int speed, int heat, DeviceOptions deviceOptions);

        /// <summary>
        /// Unlike CalculateMarkerSizeData on IMediaCommandService, this also takes a
        /// markerLengthAdjustment and returns encoded bytes instead of a data object.
        /// </summary>
        byte[] MarkerSizeCommand(decimal markerLength, IMediaDimension mediaDimension,
            bool doubleSide, decimal contentStartHorizontalDelta, decimal markerLengthAdjustment, PointDescription pointDescription,
            DeviceOptions options);

        /// <summary>
        /// References the content by image name and places it by marker number and marker area
        /// within the media dimension.
        /// </summary>
        byte[] MarkerContentCommand(string imageName, PointDescription pointDescription,
            IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment);

        byte[] ReplaceFieldContents(string fileName, string imageName);

        byte[] LineCommand(decimal horizontalPosition, decimal verticalPosition, int rotate, decimal length,
            decimal width);

        /// <summary>
        /// The three flags choose cutting on start, cutting on end and perforation alongside the
        /// amount.
        /// </summary>
        byte[] CutCommand(int amount, bool onStart, bool onEnd, bool perforate);

        byte[] FlipLabelCommand();

        byte[] FeedCommand();

        byte[] BackFeedOptionCommand();
    }
}
