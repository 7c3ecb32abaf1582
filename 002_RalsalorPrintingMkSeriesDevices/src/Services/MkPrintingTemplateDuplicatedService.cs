/*
 * Builds printer command sets for MK series templates and their content. CreateTemplateCommandsSet
 * deserializes the template's components, measures the marker grid and works out the frame width.
 * It returns the commands together with the components and grid dimension, which are the inputs
 * CreateTemplateContentCommandsSet needs. That method converts media and frame geometry into dots
 * and hands the marker data to the printer command service. CreateTemplateContentReplaceCommand
 * passes straight through to that service.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Common.Models;
using Ralsalor.Core;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Services;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    internal class MkPrintingTemplateService : IMkPrintingTemplateService
    {
        private readonly IPrinterCommandsService _printerCommandsService;
        private readonly ISerializer _serializer;
        private readonly IMarkerComponentsPositionCalculator _markerComponentsPositionCalculator;
        /// <summary>
        /// Searched in order by CreateTemplateContentCommandsSet; the first service that supports
        /// the media dimension is used.
        /// </summary>
        private readonly IMediaCommandService[] _mediaCommandServices;
        private readonly ITextViewModelsFactory _textViewModelsFactory;

        public MkPrintingTemplateService(
            IPrinterCommandsService printerCommandsService,
            ISerializer serializer,
            IMarkerComponentsPositionCalculator markerComponentsPositionCalculator,
            IMediaCommandService[] mediaCommandServices,
            ITextViewModelsFactory textViewModelsFactory)
        {
            _printerCommandsService = printerCommandsService;
            _serializer = serializer;
            _markerComponentsPositionCalculator = markerComponentsPositionCalculator;
            _mediaCommandServices = mediaCommandServices;
            _textViewModelsFactory = textViewModelsFactory;
        }

        public TemplateResult CreateTemplateCommandsSet(IMarkingDocument markingDocument, IMarkerTemplate markerTemplate,
            IMedia media, IMarker marker, IMkPrintDialogPrinterSettings printerSettings, DeviceOptions options)
        {
            var textComponents = GetTemplateComponents(markerTemplate);
            // Single requires exactly one frame among the components and throws on none or
            // several.
            var frameSettings =
                textComponents.OfType<IFrameSettings>().Single();
            var textViewModels = _textViewModelsFactory.CreateFor(marker);

            // With an auto-width frame, no text for this marker and text boxes in the template, an
            // empty command set is returned with the components and a null grid dimension, and the
            // grid is never calculated.
            if (frameSettings.Width == decimal.Zero && textViewModels.Count == 0 && textComponents.OfType<ITextBoxSettings>().Any())
            {
                return new TemplateResult(new byte[0], textComponents, null);
            }

            // Media dimensions are divided by 10 here, and in the content method they are
            // multiplied by dots per millimetre and then divided by 10, so they are handled as
            // tenths of a millimetre. Portrait takes the height as the label length, e.g. 250
            // becomes 25 mm.
            var labelLengthForAsyncPrinters = markingDocument.DocumentSettings.MarkerOrientation == (int)Ralsalor.Core.MarkerComponents.MarkerOrientation.Portrait
                ? (decimal)media.MediaDimension.MediaHeight / 10
                : (decimal)media.MediaDimension.MediaWidth / 10;
            var printerDpi = printerSettings.Resolution;
            var markerDimension = _markerComponentsPositionCalculator.CalculateMarkerGridDimension(labelLengthForAsyncPrinters, textComponents,
                textViewModels, false, printerSettings.AutoSize, printerDpi);
            var realWidth = frameSettings.Width;
            // A zero frame width means auto width: it is derived from the measured columns plus a
            // left margin on each side, e.g. 480 dots at 8 dots/mm give 60 mm, plus 2 × 2 mm
            // margins, 64 mm.
            if (realWidth == decimal.Zero)
            {
                realWidth = (decimal)markerDimension.ColumnsDimension.Sum() / printerDpi.DotsPerMillimeter + 2 * frameSettings.MarginLeftInMm;
            }
            return new TemplateResult(
                _printerCommandsService.CreateTemplateCommandsSet(
                    frameSettings,
                    textComponents,
                    markingDocument,
                    media,
                    printerSettings,
                    realWidth,
                    options),
                textComponents,
                markerDimension);
        }

        private List<IComponentSettings> GetTemplateComponents(IMarkerTemplate markerTemplate)
        {
            return _serializer.Deserialize<List<IComponentSettings>>(markerTemplate.Content);
        }

        public byte[] CreateTemplateContentCommandsSet(IList<IMarkerData> markerData, IList<IComponentSettings> templateComponents, IMedia media,
            IMarkerGridDimension gridDimension, INavigatorMediaSettings navigatorMediaSettings, IMkPrintDialogPrinterSettings printerSettings, string fileName)
        {
            var frameSettings = templateComponents.OfType<IFrameSettings>().Single();
            var printerDpi = printerSettings.Resolution;
            // Integer arithmetic truncates twice: dots per millimetre is cut to a whole number
            // first, and dividing the product by 10 drops any remainder, e.g. height 120 at 8
            // dots/mm gives 96 dots.
            var mediaHeight = media.MediaDimension.MediaHeight * (int)printerDpi.DotsPerMillimeter / 10;
            var mediaWidth = media.MediaDimension.MediaWidth * (int)printerDpi.DotsPerMillimeter / 10;
            var frameMarginLeft = (int)(frameSettings.MarginLeftInMm * printerDpi.DotsPerMillimeter);
            var frameMarginTop = (int)(frameSettings.MarginTopInMm * printerDpi.DotsPerMillimeter);
            // The top margin is removed from both edges, e.g. 96 - 2 × 8 = 80 dots of frame
            // height.
            var frameHeight = mediaHeight - 2 * frameMarginTop;
            var frameOffsetInOutputImage = new Margin(frameMarginTop, frameMarginLeft);
            var mediaCommandService = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(media.MediaDimension));
            if (mediaCommandService == null)
            {
                throw new System.NotSupportedException(string.Format(CultureInfo.InvariantCulture, LocalizationResource.FormNotSupportedMediaTypeByRalsalorPrinter, media.MediaDimension.MediaType.Code));
            }
            // Rotations of 0 or 180 degrees count as a portrait preview; the print length
            // adjustment then goes to the length, otherwise to the height.
            var isPreviewPortrait = mediaCommandService.GetPreviewRotateAngle(media.MediaDimension) % 180 == 0;
            var contentOffsets = mediaCommandService.CalculateMarkerScaleData(media.MediaDimension, mediaWidth);
            contentOffsets = isPreviewPortrait ? new MarkerScaleData(contentOffsets.Height, contentOffsets.Length + printerSettings.PrintLengthAdjustment) : new MarkerScaleData(contentOffsets.Height + printerSettings.PrintLengthAdjustment, contentOffsets.Length);
            // A zero frame width, the auto-width case from CreateTemplateCommandsSet, is passed on
            // as an empty left margin.
            var isMarginLeftEmpty = frameSettings.Width == decimal.Zero;
            var mediaSettings = new MkSeriesPrintMediaSettings(
                frameHeight,
                frameOffsetInOutputImage,
                printerSettings,
                contentOffsets.Length,
                contentOffsets.Height,
                navigatorMediaSettings,
                isMarginLeftEmpty);
            return _printerCommandsService.CreateTemplateContentCommandsSet(
                markerData, templateComponents, gridDimension, mediaSettings, media, fileName);
        }

        public byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName)
        {
            return _printerCommandsService.CreateTemplateContentReplaceCommand(fileName, imageName);
        }
    }
}
