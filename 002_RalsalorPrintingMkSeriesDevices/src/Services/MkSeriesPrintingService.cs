using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Responses;
using Ralsalor.Printing.Services;
using MarkerOrientation = Ralsalor.Core.MarkerComponents.MarkerOrientation;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Turns a document into the MK command stream: stored images are cleared and millimetres set
    /// first, then per marker the template (sent again only when the layout changes) and the
    /// marker's content and amount from the builder of the media; continuous media end with a
    /// feed. The stream is cut into batches of at most maxBufferSize bytes (0: one batch).
    /// </summary>
    public class MkSeriesPrintingService : ThermoPrintingService, IMkSeriesPrintingService
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IMediaRepository _mediaRepository;
        private readonly IMkPrintingTemplateService _printingTemplateService;
        private readonly IPrintingTemplateValueRefreshService _printingTemplateValueRefreshService;
        private readonly IPrinterCommandBuilder[] _printerCommandBuilders;

        public MkSeriesPrintingService(IPrinterNativeCommandsService printerNativeCommandsService,
            IMediaRepository mediaRepository,
            Func<IMkPrintDialogPrinterSettings> createPrintDialogPrinterSettings,
            IMkPrinterConnectorCommandBuilder printerConnectorCommandBuilder,
            IMkPrintingTemplateService printingTemplateService,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IPrinterCommandBuilder[] printerCommandBuilders)
            : base(mediaRepository, createPrintDialogPrinterSettings, printerConnectorCommandBuilder)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
            _mediaRepository = mediaRepository;
            _printingTemplateService = printingTemplateService;
            _printingTemplateValueRefreshService = printingTemplateValueRefreshService;
            _printerCommandBuilders = printerCommandBuilders;
        }

        public PrinterStatus ParsePrinterStatusResponse(byte[] response)
        {
            return _printerNativeCommandsService.ParsePrinterStatusResponse(response);
        }

        public override PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings, DeviceOptions options)
        {
            var media = _mediaRepository.GetById(markingDocument.MediaId);
            var dimension = media.MediaDimension;
            var printerSettings = (IMkPrintDialogPrinterSettings)printSettings.PrinterSettings;
            // Settings changed in the dialog are stored for this device and media before printing.
            printerSettings.Finish(markingDocument.DeviceId, dimension.Id);

            var builder = _printerCommandBuilders.FirstOrDefault(x => x.IsSupported(dimension, markingDocument.DeviceId));
            if (builder == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, LocalizationResource.FormNotSupportedMediaTypeByRalsalorPrinter, dimension.MediaType.Code));
            }

            builder.Initialize(dimension);
            var markers = GetMarkersListFromDocument(markingDocument, printSettings);
            var markersToPrint = builder.CreateMarkersListToPrint(markers, markingDocument, printSettings, dimension).ToList();

            var batches = new PrintBatchListBuilder(maxBufferSize);
            // The layout values that follow are in millimetres, and no image of an earlier job
            // may fill a field of this one.
            batches.AddCommand(_printerNativeCommandsService.RemoveAllPngImagesFromPrinterMemoryCommand()
                .Concat(_printerNativeCommandsService.SetMillimetersUnitCommand()).ToArray());

            IFrameSettings lastFrame = null;
            var lastContentWidth = decimal.MinValue;
            byte[] lastTemplate = null;
            foreach (var marker in markersToPrint)
            {
                var templateResult = _printingTemplateService.CreateTemplateCommandsSet(markingDocument,
                    marker.MarkerTemplate ?? markingDocument.MarkerTemplate, media, marker, printerSettings, options);
                var frame = templateResult.Components.OfType<IFrameSettings>().Single();
                var contentWidth = CalculateContentWidth(frame, templateResult);

                // Besides the size, the template also moves with the start of the content (margins
                // and padding of the first cell), so a template that comes out different is sent.
                var differentOffsets = lastTemplate == null || !lastTemplate.SequenceEqual(templateResult.Command);
                if (DifferentPrintOutSize(lastContentWidth, contentWidth, lastFrame, frame, marker.Id, differentOffsets))
                {
                    batches.AddCommand(templateResult.Command);
                    lastContentWidth = contentWidth;
                    lastFrame = frame;
                    lastTemplate = templateResult.Command;
                }

                // A single-sided layout on the double-head printer prints its front on both sides.
                var duplicateFrontOnBackSide = !(frame is IDoubleSideFrameSettings) && markingDocument.DeviceId == PrintersCodes.Mk10Dh;
                var navigatorMediaSettings = new NavigatorMediaSettings(duplicateFrontOnBackSide, (MarkerOrientation)markingDocument.DocumentSettings.MarkerOrientation);
                var markerValues = _printingTemplateValueRefreshService.Refresh(marker.Data, templateResult.Components, marker.OrderingNumber, markingDocument);

                batches.AddCommand(builder.AddMarkerCommand(marker, markerValues, media, templateResult, printSettings, navigatorMediaSettings));
            }

            var commands = batches.Build();
            // Continuous media is fed out once, after the whole job.
            if (dimension.MediaType.IsContinous)
            {
                commands.Add(_printerNativeCommandsService.FeedCommand());
            }

            return new PrintCommandResult(commands);
        }
    }
}
