/*
 * Turns a marking document into printer bytes in two steps. CreateTemplateCommandsSet builds the
 * job template: job start, speed and heat, optional flip, cut depth and back-feed options, the
 * marker size, cut or perforation lines and an image placement. CreateTemplateContentCommandsSet
 * renders the marker content to black-and-white images and wraps each one in a content-replace
 * command. Byte encoding goes to IPrinterNativeCommandsService. Media-specific work goes to the
 * first injected service whose IsSupported accepts the media, so the order of those arrays decides
 * which one is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices;
using Ralsalor.Rendering.Drawing;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using CutOption = Norbeza.Core.Components.Enums.CutOption;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    internal class PrinterCommandsService : IPrinterCommandsService
    {
        /// <summary>
        /// Prefix for image names. The template appends 1 to it for its placement, and the back
        /// content puts "2" after it, ahead of the caller's content image name.
        /// </summary>
        private const string ImageAreaNameStart = "image";
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IImageConverter _imageConverter;
        /// <summary>
        /// Candidates for rendering content images. CreateTemplateContentCommandsSet takes the
        /// first one that reports support for the media, so array order matters.
        /// </summary>
        private readonly IMarkerContentImageService[] _markerContentImageService;
        /// <summary>
        /// Candidates for the image placement command. The first one that supports the media
        /// dimension is used, and if none does, the template has no placement.
        /// </summary>
        private readonly IMediaPrintCommandService[] _mediaPrintCommandService;
        private readonly ICellPaddingCalculator _cellPaddingCalculator;

        public PrinterCommandsService(IPrinterNativeCommandsService printerNativeCommandsService,
            IImageConverter imageConverter, IMarkerContentImageService[] markerContentImageService,
            IMediaPrintCommandService[] mediaPrintCommandService, ICellPaddingCalculator cellPaddingCalculator)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
            _imageConverter = imageConverter;
            _markerContentImageService = markerContentImageService;
            _mediaPrintCommandService = mediaPrintCommandService;
            _cellPaddingCalculator = cellPaddingCalculator;
        }

        /// <summary>
        /// Commands are appended in the order the printer receives them: job start, then setup
        /// options, then marker size, then boundary lines and the image placement. If no media
        /// print command service supports the media, the returned bytes still hold every setup and
        /// line command but no image placement.
        /// </summary>
        public byte[] CreateTemplateCommandsSet(IFrameSettings documentFrame, IList<IComponentSettings> componentSettings,
            IMarkingDocument markingDocument, IMedia media, IMkPrintDialogPrinterSettings printerSettings, decimal markerWidth,
            DeviceOptions options)
        {
            var commandData = new List<byte>();
            commandData.AddRange(_printerNativeCommandsService.NewJobCommand());
            commandData.AddRange(
                _printerNativeCommandsService.PrintSpeedCommand(printerSettings.PrintSpeed, printerSettings.HeatValue,
                    options));
            if (options.HasFlag(DeviceOptions.FlipLabel))
            {
                commandData.AddRange(_printerNativeCommandsService.FlipLabelCommand());
            }

            // Cut depth is sent only when the frame asks for a cut through the marker.
            if (documentFrame.CutOption == CutOption.Cut)
            {
                commandData.AddRange(_printerNativeCommandsService.CutDepthCommand(printerSettings.CutDepth));
            }

            // A tenth of the media height. It becomes the length of each cut line, and for
            // perforation its whole part limits how far the dashes run.
            var paddingTop = (decimal)media.MediaDimension.MediaHeight / 10;
            var mediaType = media.MediaDimension.MediaType;
            // The marker counts as double-sided for a double-side frame, and also for the Mk10Dh
            // device whatever the frame type.
            var doubleSide = documentFrame is IDoubleSideFrameSettings || markingDocument.DeviceId == PrintersCodes.Mk10Dh;

            // Yields ContentStartHorizontalDelta for continuous media and zero for any other
            // media.
            Func<decimal, decimal> getPositionAdjustment = paper =>
                media.MediaDimension.MediaType.IsContinous
                    ? printerSettings.ContentStartHorizontalDelta
                    : decimal.Zero;

            var pointDescription = GetPointDescription(documentFrame, componentSettings, markingDocument, printerSettings,
                getPositionAdjustment(paddingTop));

            commandData.AddRange(_printerNativeCommandsService.MarkerSizeCommand(markerWidth, media.MediaDimension,
                doubleSide, printerSettings.ContentStartHorizontalDelta, printerSettings.PrintLengthAdjustment, pointDescription, options));
            if (printerSettings.CutCompensation)
            {
                commandData.AddRange(_printerNativeCommandsService.BackFeedOptionCommand());
            }

            //Print commands
            var markerAdjustment = markerWidth + markerWidth * printerSettings.PrintLengthAdjustment / 100;
            // markerAdjustment lengthens the marker by PrintLengthAdjustment percent: width 20
            // with 5 gives 21. The first line sits at 0 and the second at 21 - 0.2 = 20.8, so each
            // end of the marker gets a cut or perforation. Non-continuous media get neither.
            commandData.AddRange(CutCommand(paddingTop, documentFrame, decimal.Zero, mediaType));
            commandData.AddRange(CutCommand(paddingTop, documentFrame, markerAdjustment - 0.2M, mediaType));

            var commandService =
                _mediaPrintCommandService.FirstOrDefault(x => x.IsSupported(media.MediaDimension));
            if (commandService == null)
            {
                return commandData.ToArray();
            }

            // ContentStartVerticalDeltaOnFrontSide is what fills the horizontal start argument
            // here.
            var contentHorizontalStart = printerSettings.ContentStartVerticalDeltaOnFrontSide;
            // ImageAreaNameStart + 1 gives the name "image1".
            commandData.AddRange(commandService.MarkerContentCommand(ImageAreaNameStart + 1, pointDescription,
                media.MediaDimension, doubleSide, contentHorizontalStart, printerSettings.PrintLengthAdjustment));

            return commandData.ToArray();
        }

        /// <summary>
        /// Content starts at the frame margins minus the padding of the front grid cell at row 0,
        /// column 0. Single throws InvalidOperationException if there is no such cell or more than
        /// one. Portrait swaps the axes. Example: margins 5 (left) and 3 (top) with paddings 1 and
        /// 0.5 give 4 and 2.5. In landscape that is x = 4, y = 2.5; in portrait it is x = 2.5, y =
        /// 4.
        /// </summary>
        private PointDescription GetPointDescription(IFrameSettings documentFrame, IList<IComponentSettings> componentSettings,
            IMarkingDocument markingDocument, IMkPrintDialogPrinterSettings printerSettings, decimal positionAdjustment)
        {
            var markingGridComponents = componentSettings.OfType<IGridComponentSettings>().ToList();
            var markingCustomContentComponent = markingGridComponents.Single(component =>
                component.Row == 0 && component.Col == 0 && component.Area == MarkerArea.Front);
            var paddingLeft = (decimal)_cellPaddingCalculator
                .CalculatePaddingLeft(markingCustomContentComponent, markingGridComponents);
            var paddingTop = (decimal)_cellPaddingCalculator.
                CalculatePaddingTop(markingCustomContentComponent, markingGridComponents);
            var marginLeft = documentFrame.MarginLeftInMm;
            var marginTop = documentFrame.MarginTopInMm;
            marginLeft -= paddingLeft;
            marginTop -= paddingTop;

            decimal x;
            decimal y;
            if ((MarkerOrientation)markingDocument.DocumentSettings.MarkerOrientation == MarkerOrientation.Portrait)
            {
                y = marginLeft;
                x = marginTop;
            }
            else
            {
                x = marginLeft;
                y = marginTop;
            }
            
            // Arguments go in this order: x, the ContentStartVerticalDelta setting, y, the
            // position adjustment.
            return new PointDescription(x, printerSettings.ContentStartVerticalDelta, y, positionAdjustment);
        }

        /// <summary>
        /// Emits one boundary mark at markerSize: a solid line for Cut, a dashed row for Perforate.
        /// Other options and non-continuous media give an empty array. borderForm is the line
        /// length or the dash extent, and 0.1 is the line width or dash height.
        /// </summary>
        private byte[] CutCommand(decimal borderForm, IFrameSettings documentFrame, decimal markerSize, IMediaType mediaType)
        {
            var cutOption = documentFrame.CutOption;

            if (!mediaType.IsContinous)
            {
                return Array.Empty<byte>();
            }

            switch (cutOption)
            {
                case CutOption.Cut:
                    {
                        return CutCommand(0m, markerSize, 0, borderForm, 0.1M);
                    }
                case CutOption.Perforate:
                    {
                        return PerforateCommand(0m, markerSize, 0, borderForm, 0.1M);
                    }
                default:
                    {
                        return Array.Empty<byte>();
                    }
            }
        }

        private byte[] CutCommand(decimal horizontalPosition, decimal verticalPosition, int rotate, decimal lenght,
            decimal width)
        {
            return _printerNativeCommandsService.LineCommand(horizontalPosition, verticalPosition, rotate, lenght,
                width);
        }

        /// <summary>
        /// Dashes of length 1 start at 0 and repeat every 2 units while below the truncated width.
        /// Example: width 12.7 gives end 12 and dashes at 0, 2, 4, 6, 8 and 10. Width 1.5 gives a
        /// single dash, and any width below 1 gives none.
        /// </summary>
        private byte[] PerforateCommand(decimal horizontalPosition, decimal verticalPosition, int rotate, decimal width,
            decimal height)
        {
            var commandData = new List<byte>();
            for (int i = 0, end = (int)width; i < end; i += 2)
            {
                commandData.AddRange(_printerNativeCommandsService.LineCommand(i, verticalPosition, rotate, 1m, height));
            }

            return commandData.ToArray();
        }

        /// <summary>
        /// Marker data is rendered into per-area images by the first content image service that
        /// supports the media together with the Mk10 code, whatever the actual device.
        /// NotSupportedException is thrown if no service qualifies. The front image is rotated only
        /// when LayoutRotationAngle is not a multiple of 360, so 0, 360 and -720 skip rotation. The
        /// back image is never rotated. Each image is made black and white against white at the
        /// printer resolution, serialized and wrapped in a replace command. A null back entry ends
        /// the output after the front.
        /// </summary>
        public byte[] CreateTemplateContentCommandsSet(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, IMarkerGridDimension gridDimension,
            IMkSeriesPrintMediaSettings settings, IMedia media, string contentImageName)
        {
            var dataToSend = new List<byte>();

            var markerContentImageService =
                _markerContentImageService.FirstOrDefault(x => x.IsSupported(media.MediaDimension, PrintersCodes.Mk10));
            if (markerContentImageService == null)
                throw new NotSupportedException(string.Format("Not found service for device, media {0}",
                    media?.MediaDimension.Id));
            var markerContentBitmaps =
                markerContentImageService.GenerateContentImages(markerData, componentSettings, settings, gridDimension);

            var markerContentBitmapFront = settings.LayoutRotationAngle % 360 == 0
                ? markerContentBitmaps[MarkerArea.Front]
                : GetRotatedContentImage(markerContentBitmaps[MarkerArea.Front], settings.LayoutRotationAngle,
                    settings.PrinterSettings.Resolution);
            var blackAndWhiteBitmapFront =
                _imageConverter.ConvertStandardizedBitmapToBlackAndWhite(markerContentBitmapFront, Color.White,
                    settings.PrinterSettings.Resolution);
            var scaledBlackAndWhiteImageBytesFront =
                _imageConverter.BitmapToBytes(blackAndWhiteBitmapFront);

            dataToSend.AddRange(
                _printerNativeCommandsService.ReplaceMarkerContentCommand(contentImageName,
                    scaledBlackAndWhiteImageBytesFront));

            if (markerContentBitmaps[MarkerArea.Back] == null)
            {
                return dataToSend.ToArray();
            }

            var blackAndWhiteBitmapBack =
                _imageConverter.ConvertStandardizedBitmapToBlackAndWhite(markerContentBitmaps[MarkerArea.Back], Color.White,
                    settings.PrinterSettings.Resolution);
            var scaledBlackAndWhiteImageBytesBack =
                _imageConverter.BitmapToBytes(blackAndWhiteBitmapBack);

            // The back image name is "image2" followed by contentImageName, for example
            // "image2label" for "label".
            dataToSend.AddRange(
                _printerNativeCommandsService.ReplaceMarkerContentCommand($"{ImageAreaNameStart}2" + contentImageName,
                    scaledBlackAndWhiteImageBytesBack));

            return dataToSend.ToArray();
        }

        /// <summary>
        /// Passes fileName and imageName through unchanged to ReplaceFieldContents.
        /// </summary>
        public byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName)
        {
            return _printerNativeCommandsService.ReplaceFieldContents(fileName, imageName);
        }

        /// <summary>
        /// Rotates first, then resizes to the rotated bitmap's own width and height at the
        /// requested resolution, so the rotated size is kept.
        /// </summary>
        private Bitmap GetRotatedContentImage(Bitmap bmp, int angle, IResolution dpi)
        {
            var orginalLayoutImage = _imageConverter.RotateImage(bmp, angle);
            return _imageConverter.ResizeAndStandardizeBitmapToRequestedDpi32Bpp(orginalLayoutImage, orginalLayoutImage.Width, orginalLayoutImage.Height,dpi);
        }
    }
}
