/*
 * Turns a stored marker template into printer byte commands in two stages.
 * CreateTemplateCommandsSet deserializes the template into component settings and measures the
 * marker grid. It returns the job header commands together with those components and the grid. A
 * caller then passes those components and that grid to CreateTemplateContentCommandsSet, which
 * converts media size and frame margins into dots and hands rendering to the printer commands
 * service. Both stages need the template to hold exactly one frame component, since each picks it
 * with Single.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Markers.Navigator;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    internal class MkPrintingTemplateService : IMkPrintingTemplateService
    {
        private readonly IPrinterCommandsService _printerCommandsService;
        private readonly ISerializer _serializer;
        private readonly IMarkerComponentsPositionCalculator  _markerComponentsPositionCalculator;

        private readonly IMediaCommandService[] _mediaCommandServices;

        public MkPrintingTemplateService(IPrinterCommandsService printerCommandsService, ISerializer serializer, IMarkerComponentsPositionCalculator markerComponentsPositionCalculator, IMediaCommandService[] mediaCommandServices)
        {
            _printerCommandsService = printerCommandsService;
            _serializer = serializer;
            _markerComponentsPositionCalculator = markerComponentsPositionCalculator;
            _mediaCommandServices = mediaCommandServices;
        }

        public TemplateResult CreateTemplateCommandsSet(IMarkingDocument markingDocument, IMarkerTemplate markerTemplate, IMedia media, IList<TextModel> markerData, IMkPrintDialogPrinterSettings printerSettings, DeviceOptions options)
        {
            var components = GetViewModelDataFromTemplate(markerTemplate);
            var documentFrame = components.OfType<IFrameSettings>().Single();

            // With an auto-width frame, at least one text box and no data rows, no commands are
            // built: the result holds an empty byte array and a null grid dimension, which callers
            // must handle.
            if (documentFrame.Width == 0 && markerData.Count == 0 && components.OfType<ITextBoxSettings>().Any())
            {
                return new TemplateResult(new byte[0], components, null);
            }

            var resolution = printerSettings.Resolution;
            // The grid is measured from the media height divided by ten, cast to decimal first so
            // the fraction is kept; the auto-size setting and resolution pass straight to the
            // calculator.
            var gridDimension1 = _markerComponentsPositionCalculator.CalculateMarkerGridDimension((decimal) media.MediaDimension.MediaHeight / 10, components, markerData, false, printerSettings.AutoSize, resolution);

            var width = documentFrame.Width;
            // A zero frame width means the width is derived: the summed column widths in dots are
            // turned back into millimetres and a left margin is added for each side, e.g. 480 dots
            // at 12 dots/mm with a 1.5 mm margin gives 40 + 3 = 43.
            if (width == 0)
                width = gridDimension1.ColumnsDimension.Sum() / resolution.DotsPerMillimeter + 2 * documentFrame.MarginLeftInMm;

            return new TemplateResult(_printerCommandsService.CreateTemplateCommandsSet(documentFrame, markingDocument, media, printerSettings, width, options), components, gridDimension1);
        }

        private List<IComponentSettings> GetViewModelDataFromTemplate(IMarkerTemplate markerTemplate)
        {
            var markerContent = markerTemplate.Content;
            return _serializer.Deserialize<List<IComponentSettings>>(markerContent);
        }

        public byte[] CreateTemplateContentCommandsSet(IList<IMarkerData> markerData, IList<IComponentSettings> templateComponents,
            IMedia media, IMarkerGridDimension gridDimension, bool duplicateFrontOnBackSide,
            IMkPrintDialogPrinterSettings printerSettings, string fileName)
        {
            var frameSettings = templateComponents.OfType<IFrameSettings>().Single();
            var resolution = printerSettings.Resolution;
            // Dots per millimetre is truncated to an integer before multiplying, so a height of
            // 120 at 11.8 dots/mm becomes 120 × 11 / 10 = 132 dots rather than about 141.
            var height = media.MediaDimension.MediaHeight * (int) resolution.DotsPerMillimeter / 10;
            var width = media.MediaDimension.MediaWidth * (int)resolution.DotsPerMillimeter / 10;
            var contentStartHorizontalPosition = (int) (frameSettings.MarginLeftInMm * resolution.DotsPerMillimeter);
            var contentStartVerticalPosition = (int) (frameSettings.MarginTopInMm * resolution.DotsPerMillimeter);
            // The top margin is taken off twice, once for the top and once for the bottom, so a
            // 132-dot height with a 10-dot top margin leaves 112 dots of content.
            var contentHeight = height - (2 * contentStartVerticalPosition);

            var margin = new Margin(contentStartVerticalPosition, contentStartHorizontalPosition);

            // The first media command service whose IsSupported accepts the media dimension gives
            // the scale data for the full width; no match and a null result both end in
            // NotSupportedException.
            var markerContentData = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(media.MediaDimension))?.CalculateMarkerScaleData(width);
            if (markerContentData == null)
            {
                throw new System.NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Media type: '{0}' not supported.", media.MediaDimension.MediaType.Code));
            }

            // An opaque white foreground sets the negative-image flag carried by the media
            // settings.
            var negativeImage = media.Color.ForegroundColorCode == "#FFFFFFFF";
            var settings = new MkSeriesMediaSettings(contentHeight, margin, duplicateFrontOnBackSide, printerSettings, markerContentData.Length, markerContentData.Height, negativeImage);
            return _printerCommandsService.CreateTemplateContentCommandsSet(markerData, templateComponents, gridDimension, settings, media, fileName);
        }

        public byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName)
        {
            return _printerCommandsService.CreateTemplateContentReplaceCommand(fileName, imageName);
        }
    }
}
