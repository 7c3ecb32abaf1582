/*
 * Builds the Zebra label template commands for a marker on a given media. The marker's template,
 * or the document's when the marker has none, is deserialized into component settings that must
 * hold exactly one frame. A grid size taken from the media and orientation feeds the position
 * calculator. The first media command service that supports the media dimension supplies the paper
 * size, and the printer commands service turns these into label template bytes. The result bundles
 * those bytes, the components and the grid dimension.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService;
using Ralsalor.Printing.GridReliant.Services;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class ZebraPrintingTemplateService : IZebraPrintingTemplateService
    {
        private readonly IPrinterCommandsService printerCommandsService;
        private readonly ISerializer serializer;
        private readonly IMarkerComponentsPositionCalculator markerComponentsPositionCalculator;
        /// <summary>
        /// Candidate services, tried in array order through IsSupported for each template.
        /// </summary>
        private readonly IZebraMediaCommandService[] zebraMediaCommandServices;
        private readonly ITextViewModelsFactory textViewModelsFactory;
        public ZebraPrintingTemplateService(
            IPrinterCommandsService printerCommandsService,
            IMarkerComponentsPositionCalculator markerComponentsPositionCalculator,
            ISerializer serializer,
            IZebraMediaCommandService[] zebraMediaCommandServices,
            ITextViewModelsFactory textViewModelsFactory)
        {
            this.printerCommandsService = printerCommandsService;
            this.markerComponentsPositionCalculator = markerComponentsPositionCalculator;
            this.serializer = serializer;
            this.zebraMediaCommandServices = zebraMediaCommandServices;
            this.textViewModelsFactory = textViewModelsFactory;
        }
        public TemplateResult CreateTemplateCommandsSet(
            IMarkingDocument markingDocument,
            IMarker marker,
            IMedia media,
            IZebraPrintDialogPrinterSettings printerSettings,
            Ralsalor.Core.Printing.DeviceOptions options)
        {
            var template = marker.MarkerTemplate ?? markingDocument.MarkerTemplate;
            var components = this.Deserialize(template);
            // Single throws unless the template holds exactly one frame.
            var frame = components.OfType<IFrameSettings>().Single();
            IList<ITextViewModel> textViewModels = textViewModelsFactory.CreateFor(marker);
            // A zero-width frame with text boxes but no text to print returns an empty command set
            // and a null grid dimension, before any media lookup.
            if (frame.Width == 0 && textViewModels.Count == 0 && components.OfType<ITextBoxSettings>().Any())
                return new TemplateResult(new byte[0], components, null);
            IResolution resolution = printerSettings.Resolution;
            IMediaDimension mediaDimension = media.MediaDimension;
            // The grid is one tenth of the media side matching the orientation. Portrait uses
            // height, so a height of 95 gives 9.5; any other orientation uses width.
            decimal grid = (MarkerOrientation)markingDocument.DocumentSettings.MarkerOrientation == MarkerOrientation.Portrait
                ? (decimal)media.MediaDimension.MediaHeight / 10
                : (decimal)media.MediaDimension.MediaWidth / 10;
            var markerGridDimension = markerComponentsPositionCalculator.CalculateMarkerGridDimension(grid, components, textViewModels, false, printerSettings.AutoSize, resolution);
            // Array order decides which service wins when several support the same dimension. If
            // none supports it, a NotSupportedException naming the media type code is thrown.
            var mediaCommandService = this.zebraMediaCommandServices.FirstOrDefault(x => x.IsSupported(mediaDimension));
            if (mediaCommandService == null)
                throw new System.NotSupportedException(string.Format(CultureInfo.InvariantCulture, Resources.ZebraPrintingTemplateService_CreateTemplateCommandsSet_MediaType__0__not_supported, mediaDimension.MediaType.Code));
            int paperWidth = mediaCommandService.CalculatePaperWidth(mediaDimension);
            // Height also depends on the marker, while width depends only on the media dimension.
            decimal paperHeight = mediaCommandService.CalculatePaperHeight(mediaDimension, marker);
            return new TemplateResult(printerCommandsService.CreateLabelTemplate(
                                                                 paperWidth,
                                                                 paperHeight,
                                                                 printerSettings,
                                                                 frame,
                                                                 media.MediaDimension.MediaType),
                                      components,
                                      markerGridDimension);
        }
        private List<IComponentSettings> Deserialize(IMarkerTemplate template)
        {
            string value = template.Content;
            // The template content is read as a serialized list of component settings, and the
            // serializer's result is used as it is.
            return serializer.Deserialize<List<IComponentSettings>>(value);
        }
    }
}
