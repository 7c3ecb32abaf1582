/*
 * Turns a stored marker template into printer command bytes in two stages.
 * CreateTemplateCommandsSet deserializes the template content into component settings, measures
 * the marker grid and gets the template commands from the printer commands service, returning all
 * three in a TemplateResult. CreateTemplateContentCommandsSet takes those components and that grid
 * with the marker data and converts media and frame sizes to pixels. It then takes scale data from
 * the first media command service supporting the media and has the printer commands service build
 * the content bytes. Content replacement by file and image name is passed straight through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Markers.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    class PrintingTemplateService : IPrintingTemplateService
    {
        /// <summary>
        /// Pixels per millimetre. Media dimensions are divided by 10 alongside this factor, so they
        /// are handled here as tenths of a millimetre.
        /// </summary>
        private const int MmTo300DpiPixelsFactor = 12;
        private readonly IPrinterCommandsService _printerCommandsService;
        private readonly ISerializer _serializer;
        private readonly IMarkerComponentsPositionCalculator _markerComponentsPositionCalculator;
        private readonly IMediaCommandService[] _mediaCommandServices;

        public PrintingTemplateService(IPrinterCommandsService printerCommandsService, ISerializer serializer, IMarkerComponentsPositionCalculator markerComponentsPositionCalculator, IMediaCommandService[] mediaCommandServices)
        {
            _printerCommandsService = printerCommandsService;
            _serializer = serializer;
            _markerComponentsPositionCalculator = markerComponentsPositionCalculator;
            _mediaCommandServices = mediaCommandServices;
        }

        public TemplateResult CreateTemplateCommandsSet(IMarkingDocument markingDocument, IMarkerTemplate markerTemplate, IMedia media, IList<TextModel> markerData, IMkPrintDialogPrinterSettings printerSettings, DeviceOptions options)
        {
            var modelData = GetViewModelDataFromTemplate(markerTemplate); 
            // Single() throws unless the deserialized template contains exactly one frame
            // component.
            var frame = modelData.OfType<IFrameSettings>().Single();

            // [PROG-2610] [Services]Brak drukowania etykiet trwałych z poziomu nowego POS z pustym rysunkiem i napisami wypełnionymi w czasie druku
            if (frame.Width == 0 && markerData.Count == 0 && modelData.OfType<ITextBoxSettings>().Any())
            {
                // When the frame width is zero, the marker data is empty and the template has a
                // text box, the grid is never calculated. The result then has no command bytes and
                // a null grid dimension, so callers reading GridDimension must allow for null.
                return new TemplateResult(new byte[0], modelData, null);
            }

            // MediaHeight is divided by 10 as a decimal, so 95 becomes 9.5 rather than 9.
            var gridDimension = _markerComponentsPositionCalculator.CalculateMarkerGridDimension((decimal)media.MediaDimension.MediaHeight / 10, modelData, markerData, false, printerSettings.AutoSize);
            // A zero frame width means the width comes from the grid. Summed column pixels are
            // converted back to millimetres and the left margin is added for both sides: columns
            // 120 and 120 give 240 / 12 = 20, plus 2 × 1.5 = 23.
            var frameWidth = frame.Width == 0 
                ? (decimal)gridDimension.ColumnsDimension.Sum() / MmTo300DpiPixelsFactor + 2 * frame.MarginLeftInMm
                : frame.Width;

            var commands = _printerCommandsService.CreateTemplateCommandsSet(frame, markingDocument, media, printerSettings, frameWidth, options);
            return new TemplateResult(commands, modelData, gridDimension);
        }

        private List<IComponentSettings> GetViewModelDataFromTemplate(IMarkerTemplate markerTemplate)
        {
            var content = markerTemplate.Content;
            return _serializer.Deserialize<List<IComponentSettings>>(content);
        }

        public byte[] CreateTemplateContentCommandsSet(IList<IMarkerData> markerData, IList<IComponentSettings> templateComponents, IMedia media, IMarkerGridDimension gridDimension, bool duplicateFrontOnBackSide, IMkPrintDialogPrinterSettings printerSettings, string fileName)
        {
            var frame = templateComponents.OfType<IFrameSettings>().Single();
            // Multiplying before dividing keeps integer precision. A MediaHeight of 95 gives 95 ×
            // 12 / 10 = 1140 / 10 = 114 pixels, whereas dividing first would give 9 × 12 = 108.
            int contentHeight = (media.MediaDimension.MediaHeight) * MmTo300DpiPixelsFactor / 10;
            int contentWidth = (media.MediaDimension.MediaWidth) * MmTo300DpiPixelsFactor / 10;
            
            // Millimetre margins become pixels, truncated by the int cast: 1.5 mm gives 18, and
            // 1.55 mm (18.6) also gives 18.
            var pageMarginLeft = (int) (frame.MarginLeftInMm * MmTo300DpiPixelsFactor);
            var contentVerticalMargins = (int)(frame.MarginTopInMm * MmTo300DpiPixelsFactor);

            // The top margin is taken off both top and bottom, so 114 − 2 × 18 = 78 pixels.
            // Margins larger than half the height give a negative value, which is passed on as is.
            var marginHeight =contentHeight - 2 * contentVerticalMargins;
            var margin = new Margin(contentVerticalMargins, pageMarginLeft);

            // The order of _mediaCommandServices decides which service is used when several
            // support the media; the width passed is in pixels.
            var markerScaleData = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(media.MediaDimension))?.CalculateMarkerScaleData(contentWidth);
            // Reached both when no service supports the media and when the chosen service returns
            // null scale data.
            if (markerScaleData == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Media type: '{0}' not supported.", media.MediaDimension.MediaType.Code));
            }
            // The string comparison is exact and case-sensitive, so only this uppercase form marks
            // the media as negative; a null code gives false.
            var isNegative = media.Color.ForegroundColorCode == "#FFFFFFFF"; // white
            // MediaSettings.Height receives the height left after margins, not the full content
            // height.
            var mediaSettings = new MediaSettings(marginHeight, margin, duplicateFrontOnBackSide, printerSettings, markerScaleData.Length, markerScaleData.Height, isNegative);

            var commands = _printerCommandsService.CreateTemplateContentCommandsSet(markerData, templateComponents, gridDimension, mediaSettings, media, fileName);
            return commands;
        }

        public byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName)
        {
            return _printerCommandsService.CreateTemplateContentReplaceCommand(fileName, imageName);
        }
    }
}
