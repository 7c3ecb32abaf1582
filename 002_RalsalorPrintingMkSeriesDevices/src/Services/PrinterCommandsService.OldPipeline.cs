/*
 * Assembles the byte streams sent to an MK-series printer from the native command builders.
 * CreateTemplateCommandsSet writes the job header in a fixed order: new job, speed and heat,
 * optional cut depth, marker size, optional back feed, separator lines and the content image
 * placement. CreateTemplateContentCommandsSet renders the marker data to a front and an optional
 * back image. It converts them to black-and-white bytes and wraps each in a replace-content
 * command. Media-specific behaviour comes from the first injected service whose IsSupported
 * accepts the media dimension.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Markers.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices;
using PrintersCodes = Ralsalor.Core.PrintersCodes;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    internal class PrinterCommandsService : IPrinterCommandsService
    {
        /// <summary>
        /// Name of the image slot that the header's content placement command refers to.
        /// </summary>
        private const string ContentImageName = "image";

        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IImageConverter _imageConverter;
        private readonly IMarkerContentImageService[] _markerContentImageServices;
        private readonly IMediaPrintCommandService[] _mediaPrintCommandServices;

        public PrinterCommandsService(IPrinterNativeCommandsService printerNativeCommandsService, IImageConverter imageConverter, IMarkerContentImageService[] markerContentImageServices, IMediaPrintCommandService[] mediaPrintCommandServices)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
            _imageConverter = imageConverter;
            _markerContentImageServices = markerContentImageServices;
            _mediaPrintCommandServices = mediaPrintCommandServices;
        }

        public byte[] CreateTemplateCommandsSet(IFrameSettings documentFrame, IMarkingDocument markingDocument, IMedia media, IMkPrintDialogPrinterSettings printerSettings, decimal markerWidth, DeviceOptions options)
        {
            var result = new List<byte>();

            result.AddRange(_printerNativeCommandsService.NewJobCommand());
            result.AddRange(_printerNativeCommandsService.PrintSpeedCommand(printerSettings.PrintSpeed, printerSettings.HeatValue));

            // Cut depth is sent only when the frame asks for a cut at the start of the marker.
            if (documentFrame.CutOption == CutOption.CutOnStart)
            {
                result.AddRange(_printerNativeCommandsService.CutDepthCommand(printerSettings.CutDepth));
            }

            // Media height divided by ten becomes the separator line length used below.
            var markerHeight = (decimal) media.MediaDimension.MediaHeight / 10;
            var mediaType = media.MediaDimension.MediaType;
            var mediaCode = mediaType.Code;
            // A marker counts as double-sided either through a double-side frame or, whatever the
            // frame type, when the document targets the Mk10Dh device.
            var doubleSide = documentFrame is IDoubleSideFrameSettings || markingDocument.DeviceId == PrintersCodes.Mk10Dh;
            // The horizontal content delta applies to the point description only on continuous
            // media, and is zero otherwise. MarkerSizeCommand still receives the raw setting in
            // both cases.
            var horizontalDelta = media.MediaDimension.MediaType.IsContinous ? printerSettings.ContentStartHorizontalDelta : decimal.Zero;
            var pointDescription = new PointDescription(documentFrame.MarginTopInMm, printerSettings.ContentStartVerticalDelta, documentFrame.MarginLeftInMm, horizontalDelta);
            result.AddRange(_printerNativeCommandsService.MarkerSizeCommand(markerWidth, media.MediaDimension,
                mediaCode, doubleSide, printerSettings.ContentStartHorizontalDelta, pointDescription, options));

            if (printerSettings.CutCompensation)
                result.AddRange(_printerNativeCommandsService.BackFeedOptionCommand());

            // Separators go at position 0 and at the marker width less 0.2 (decimal(2,0,0,false,1)
            // is 2 with one decimal place), e.g. a width of 43 puts the second line at 42.8.
            result.AddRange(GetSeparatorCommand(markerHeight, documentFrame, decimal.Zero, mediaType));
            result.AddRange(GetSeparatorCommand(markerHeight, documentFrame, markerWidth - new decimal(2, 0, 0, false, 1), mediaType));

            var markerContentCommandService = _mediaPrintCommandServices.FirstOrDefault(x => x.IsSupported(media.MediaDimension));

            // Without a matching print command service the header is still returned, only without
            // the content placement command.
            if (markerContentCommandService == null)
            {
                return result.ToArray();
            }

            var verticalDelta = printerSettings.ContentStartVerticalDeltaOnFrontSide;
            result.AddRange(markerContentCommandService.MarkerContentCommand(ContentImageName, pointDescription, media.MediaDimension, doubleSide, verticalDelta));

            return result.ToArray();
        }

        private byte[] GetSeparatorCommand(decimal profileWidth, IFrameSettings documentSettings, decimal separatorPosition, IMediaType mediaType)
        {
            var cutOption = documentSettings.CutOption;
            // Separator lines are drawn only on continuous media; other media get an empty
            // command.
            if (!mediaType.IsContinous)
            {
                return new byte[0];
            }

            switch (cutOption)
            {
                case CutOption.CutWithoutRulerMarks:
                    return CreateSolidLineCommand(decimal.Zero, separatorPosition, 0, profileWidth, new decimal(1, 0, 0, false, 1));

                case CutOption.CutWithNoLengthDetailsMarks:
                    return CreateDashedLineCommand(decimal.Zero, separatorPosition, 0, profileWidth, new decimal(1, 0, 0, false, 1));

                default:
                    return new byte[0];
            }
        }

        private byte[] CreateSolidLineCommand(decimal horizontalPosition, decimal verticalPosition, int rotate, decimal length, decimal width)
        {
            return _printerNativeCommandsService.LineCommand(horizontalPosition, verticalPosition, rotate, length, width);
        }

        private byte[] CreateDashedLineCommand(decimal horizontalPosition, decimal verticalPosition, int rotate, decimal length, decimal width)
        {
            var result = new List<byte>();
            // The length is truncated, then dashes of length 1 start at every even position, each
            // position passed as the line's horizontal coordinate: a length of 5.7 becomes 5 and
            // gives dashes at 0, 2 and 4.
            var dashedLineLength = (int) length;

            for (var i = 0; i < dashedLineLength; i+=2)
            {
                result.AddRange(_printerNativeCommandsService.LineCommand(i, verticalPosition, rotate, decimal.One, width));
            }

            return result.ToArray();
        }

        public byte[] CreateTemplateContentCommandsSet(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, IMarkerGridDimension gridDimension, IMkSeriesMediaSettings settings, IMedia media, string contentImageName)
        {
            var result = new List<byte>();
            // The image service is looked up with the Mk10 printer code in every case; without a
            // match a NotSupportedException is thrown.
            var imageService = _markerContentImageServices.FirstOrDefault(x => x.IsSupported(media.MediaDimension, PrintersCodes.Mk10));

            if (imageService == null)
            {
                throw new System.NotSupportedException($"No image service for media dimension {media?.MediaDimension.Id}");
            }

            // GenerateContentImages returns images indexed by marker area; the front image is
            // converted and sent on every call.
            var components = imageService.GenerateContentImages(markerData, componentSettings, settings, gridDimension);
            // The conversion uses white as the background colour and the printer resolution from
            // the media settings.
            Bitmap imageBmp = _imageConverter.ConvertStandardizedBitmapToBlackAndWhite(components[MarkerArea.Front], Color.White, settings.PrinterSettings.Resolution);
            byte[] frontImage = _imageConverter.BitmapToBytes(imageBmp);
            result.AddRange(_printerNativeCommandsService.ReplaceMarkerContentCommand(contentImageName, frontImage));
            
            // With no back image only the front replace command is returned.
            if (components[MarkerArea.Back] == null)
            {
                return result.ToArray();
            }

            Bitmap backImageBmp = _imageConverter.ConvertStandardizedBitmapToBlackAndWhite(components[MarkerArea.Back], Color.White, settings.PrinterSettings.Resolution);
            byte[] backImageBytes = _imageConverter.BitmapToBytes(backImageBmp);
            // The back image is stored under the front name with a "b" prefix, e.g. "image"
            // becomes "bimage".
            result.AddRange(_printerNativeCommandsService.ReplaceMarkerContentCommand("b" + contentImageName,
                backImageBytes));

            return result.ToArray();
        }

        public byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName)
        {
            return _printerNativeCommandsService.ReplaceFieldContents(fileName, imageName);
        }
    }
}
