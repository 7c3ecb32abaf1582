/*
 * Builds Zebra printer command bytes by concatenating sequences from the native commands service
 * in a fixed order. The header sets media and printer settings, the label template sets print
 * mode, size, shift and optional outer frame lines, and the content is a single bitmap graphic.
 * Millimetre values are turned into dots by multiplying by the resolution's dots per millimetre
 * and truncating toward zero. For content, the single image service and the single media command
 * service that support the media dimension are chosen. The image is then rotated, standardized to
 * the printer DPI, reduced to black and white and encoded by the image composer.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    internal class PrinterCommandsService : IPrinterCommandsService
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IImageConverter _imageConverter;
        private readonly IMarkerContentImageService[] _markerContentImageServices;
        private readonly IZebraMediaCommandService[] _mediaCommandServices;
        private readonly IZebraImageComposer _zebraImageComposer;

        public PrinterCommandsService(
            IPrinterNativeCommandsService printerNativeCommandsService,
            IImageConverter imageConverter,
            IMarkerContentImageService[] markerContentImageServices,
            IZebraImageComposer zebraImageComposer,
            IZebraMediaCommandService[] mediaCommandServices)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
            _imageConverter = imageConverter;
            _markerContentImageServices = markerContentImageServices;
            _zebraImageComposer = zebraImageComposer;
            _mediaCommandServices = mediaCommandServices;
        }

        public byte[] CreateHeaderCommand(IZebraPrintDialogPrinterSettings settings,
            MediaTracking sensor, bool isDirectThermal, decimal offsetX)
        {
            // Truncating cast: 2.5 mm at 8 dots/mm gives 20 dots, while 1.3 mm gives 10.4 and
            // becomes 10.
            int tearOffPosition = (int)(settings.TearOffPosition * settings.Resolution.DotsPerMillimeter);
            // The home X setting and the caller's offset are added before conversion and the
            // result is negated. For example, (1 + 0.5) mm at 8 dots/mm gives -12, which is passed
            // to LabelTop.
            int labelHomeX = -(int)((settings.LabelHomeX + offsetX) * settings.Resolution.DotsPerMillimeter);

            var startOfTicket = new List<byte>();
            // Each header setting is emitted between StartFrame and EndFrame, in the order written
            // here.
            startOfTicket.AddRange(_printerNativeCommandsService.StartFrame());
            startOfTicket.AddRange(_printerNativeCommandsService.TearOffPosition(tearOffPosition));
            // The stored integer is cast straight to BackFeed with no range check.
            startOfTicket.AddRange(_printerNativeCommandsService.ChangeBackFeedSequence((BackFeed)settings.BackFeedValue));
            startOfTicket.AddRange(_printerNativeCommandsService.LabelTop(labelHomeX));
            startOfTicket.AddRange(_printerNativeCommandsService.MediaTracking(sensor));
            startOfTicket.AddRange(_printerNativeCommandsService.MediaType(isDirectThermal));
            startOfTicket.AddRange(_printerNativeCommandsService.PrintingMirrorImageOfLabel(settings.Mirror));
            startOfTicket.AddRange(_printerNativeCommandsService.LabelHome(0, 0));
            startOfTicket.AddRange(_printerNativeCommandsService.SetDotsPerMm());
            // The same configured speed is passed as both speed arguments.
            startOfTicket.AddRange(_printerNativeCommandsService.PrintSpeed(
                settings.PrintSpeed,
                settings.PrintSpeed));
            startOfTicket.AddRange(_printerNativeCommandsService.SetDarkness(settings.DarknessLevel));
            startOfTicket.AddRange(_printerNativeCommandsService.ConfigurationUpdate());
            startOfTicket.AddRange(_printerNativeCommandsService.ChangeInternationalEncoding());
            startOfTicket.AddRange(_printerNativeCommandsService.EndFrame());
            return startOfTicket.ToArray();
        }

        /// <summary>
        /// Unlike the header, this sequence opens a frame and appends no EndFrame.
        /// </summary>
        public byte[] CreateLabelTemplate(decimal markerWidth, decimal length, IZebraPrintDialogPrinterSettings settings, IFrameSettings documentFrame, IMediaType mediaType)
        {
            var printMode = (PrintMode)settings.PrintModeValue;
            decimal resolution = settings.Resolution.DotsPerMillimeter;

            // For example, a 50 mm marker width at 8 dots/mm gives a 400-dot label width.
            int width = (int)(markerWidth * resolution);
            int height = (int)(length * resolution);
            int labelHomeY = (int)(settings.LabelHomeY * resolution);

            // A Cut frame option overrides the configured print mode with PrintMode.C.
            if (documentFrame.CutOption == Norbeza.Core.Components.Enums.CutOption.Cut)
            {
                printMode = PrintMode.C;
            }

            var labelTemplate = new List<byte>();
            labelTemplate.AddRange(_printerNativeCommandsService.StartFrame());
            labelTemplate.AddRange(_printerNativeCommandsService.AddNewLine());
            labelTemplate.AddRange(_printerNativeCommandsService.SetPrintMode(printMode));
            labelTemplate.AddRange(_printerNativeCommandsService.SetLabelWidth(width));
            labelTemplate.AddRange(_printerNativeCommandsService.SetLabelHeight(height));
            labelTemplate.AddRange(_printerNativeCommandsService.LabelShift(labelHomeY));
            // The resolution is truncated to whole dots per millimetre and used as the dash
            // length, so 11.81 dots/mm draws 11-dot dashes.
            labelTemplate.AddRange(OuterFrameLineCommands(documentFrame, mediaType, height, width, (int)resolution));
    
            return labelTemplate.ToArray();
        }

        private IEnumerable<byte> OuterFrameLineCommands(IFrameSettings documentFrame, IMediaType mediaType, int height,
            int width, int resolution)
        {
            // Non-continuous media gets no frame lines, and cut options other than solid and
            // dashed lines add nothing either.
            if (!mediaType.IsContinous)
            {
                return new byte[] { };
            }

            switch (documentFrame.CutOption)
            {
                case Norbeza.Core.Components.Enums.CutOption.SolidLine:
                    return ByLengthCutOption(width, height);
                case Norbeza.Core.Components.Enums.CutOption.DashedLine:
                    return PerBoxCutOption(width, height, resolution);
            }

            return new byte[] { };
        }

        private IEnumerable<byte> ByLengthCutOption(int width, int height)
        {
            var result = new List<byte>();
            // Two lines of full label height are drawn, one at position 0 and one at the last dot
            // column, width - 1.
            result.AddRange(_printerNativeCommandsService.LineCommand(0, 0, height));
            result.AddRange(_printerNativeCommandsService.LineCommand(0, width - 1, height));

            return result;
        }

        private IEnumerable<byte> PerBoxCutOption(int width, int height, int dashLength)
        {
            var result = new List<byte>();

            // i moves forward by two dash lengths on each pass, which leaves a gap one dash long
            // between dashes. With height 100 and dash length 8, dashes start at 0, 16, 32 and so
            // on up to 96.
            for(int i = 0; i < height; i+= dashLength, i += dashLength)
            {
                result.AddRange(_printerNativeCommandsService.LineCommand(i, 0, dashLength));
                result.AddRange(_printerNativeCommandsService.LineCommand(i, width - 1, dashLength));
            }
            return result;
        }

        public byte[] CreateLabelContent(IList<IMarkerData> markerData,
            IList<IComponentSettings> componentSettings, 
            IMarkerGridDimension gridDimension,
            IZebraSeriesPrintMediaSettings settings,
            IMedia media)
        {
            // SingleOrDefault throws if several image services claim the dimension; if none claims
            // it, the code below raises NotSupportedException naming the dimension id.
            var imageMediaCommand = _markerContentImageServices.SingleOrDefault(x => x.IsSupported(media.MediaDimension, Core.PrintersCodes.Zebra));

            if (imageMediaCommand == null)
            {
                throw new NotSupportedException(string.Format(Resources.NoImageCommandSupportFormat, media?.MediaDimension.Id));
            }
            
            // Picks the media command service whose only job here is to supply the print rotation
            // for this dimension; the same single-match rule applies.
            var mediaCommand = _mediaCommandServices.SingleOrDefault(x => x.IsSupported(media?.MediaDimension));

            if (mediaCommand == null)
            {
                throw new NotSupportedException(string.Format(Resources.FormatMediaCommandSupportFormat, media?.MediaDimension.Id));
            }

            // The media rotation and the layout rotation are added and folded into the range
            // 0–359. For example, 90 + 270 gives 0 and 180 + 270 gives 90.
            int rotationAngle = (mediaCommand.GetPrintRotateAngle(media.MediaDimension) + settings.LayoutRotationAngle) % 360;

            // Only the front image is printed, which matches the single slot that the Zebra image
            // service fills.
            Bitmap content = imageMediaCommand.GenerateContentImages(markerData, componentSettings, settings, gridDimension)[MarkerArea.Front];

            Bitmap rotatedContent = _imageConverter.RotateImage(content, rotationAngle);
            // The rotated image is resized to its own current size, so this step only normalizes
            // DPI and pixel format to 32 bpp.
            Bitmap standardizedImage = _imageConverter.ResizeAndStandardizeBitmapToRequestedDpi32Bpp(
                rotatedContent,
                rotatedContent.Width,
                rotatedContent.Height,
                settings.PrinterSettings.Resolution);
            // The image is reduced to one bit per pixel with white as the background colour.
            Bitmap blackAndWhite = _imageConverter.ConvertStandardizedBitmapToBlackAndWhite(standardizedImage, Color.White, settings.PrinterSettings.Resolution);
                    
            // Each row is padded to whole bytes: a width of 203 dots gives 26 bytes and a width of
            // 200 gives 25.
            int bytesPerRow = (blackAndWhite.Width + 7) / 8;//rounding div operation
            // For example, 100 rows at 26 bytes each give 2600 bytes.
            int totalBytes = blackAndWhite.Height * bytesPerRow;

            // The composer encodes the black-and-white bitmap into the data bytes that the image
            // command embeds.
            byte[] zplImageArray = _zebraImageComposer.CryptImage(blackAndWhite);
            
            // The total byte count is passed twice, once as the data size and once as the graphic
            // field size: for ASCII hex data both count the bytes of the bitmap, not the compressed text.
            return _printerNativeCommandsService.ImageCommand(settings.Position.Left, settings.Position.Top,totalBytes, totalBytes, bytesPerRow, zplImageArray);
        }
    }
}
