/*
 * Turns a marking document into one Zebra command stream. PrintDocument looks up the media,
 * finishes the dialog settings and picks the first command builder that supports the media
 * dimension and device. It then adds a header, one command block per marker built from its
 * template and refreshed component values, and an end block with the total copy count. Everything
 * is joined into a single byte array. Parsing the printer's status reply is passed on to the
 * native commands service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Api;
using Ralsalor.Printing.ZebraSeriesDevices.Api.Builders;
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Responses;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaPrintCommandServices;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class ZebraSeriesPrintingService : ThermoPrintingService, IZebraSeriesPrintingService
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IMediaRepository _mediaRepository;
        private readonly IZebraPrintingTemplateService _printingTemplateService;
        private readonly IPrintingTemplateValueRefreshService _printingTemplateValueRefreshService;
        private readonly IZebraPrinterCommandBuilder[] _zebraPrinterCommandBuilders;

        public ZebraSeriesPrintingService(IPrinterNativeCommandsService printerNativeCommandsService, 
            IMediaRepository mediaRepository, 
            Func<IZebraPrintDialogPrinterSettings> createPrintDialogPrinterSettings, 
            IPrinterConnectorCommandBuilder printerConnectorCommandBuilder, 
            IZebraPrintingTemplateService printingTemplateService,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IZebraPrinterCommandBuilder[] printerCommandBuilders)
            : base(mediaRepository, createPrintDialogPrinterSettings, printerConnectorCommandBuilder)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
            _mediaRepository = mediaRepository;
            _printingTemplateService = printingTemplateService;
            _printingTemplateValueRefreshService = printingTemplateValueRefreshService;
            _zebraPrinterCommandBuilders = printerCommandBuilders;
        }

        public HostStatus ParseHostStatusResponse(byte[] response)
        {
            return _printerNativeCommandsService.ParseHostStatusResponse(response);
        }

        public override PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings, DeviceOptions options)
        {
            var commandSets = new List<byte>();
            var media = _mediaRepository.GetById(markingDocument.MediaId);
            // Throws InvalidCastException if the settings are not the Zebra dialog type.
            var printerSettings = (IZebraPrintDialogPrinterSettings) printSettings.PrinterSettings;
            var dimension = media.MediaDimension;
            printerSettings.Finish(markingDocument.DeviceId, dimension.Id);

            // The first builder that matches wins, so the order of the injected array decides
            // which one is used when several match.
            var commandBuilder = _zebraPrinterCommandBuilders.FirstOrDefault(x => x.IsSupported(dimension, markingDocument.DeviceId));

            if(commandBuilder == null)
            {
                throw new System.NotSupportedException();
            }

            // Initialize runs before any other call to the builder.
            commandBuilder.Initialize(dimension);

            var markers = GetMarkersListFromDocument(markingDocument, printSettings);

            // ToList makes the builder's sequence enumerate once, so the loop and the copy sum
            // below work on the same markers.
            var markersToPrint = commandBuilder.CreateMarkersListToPrint(markers, markingDocument, printSettings, dimension).ToList();

            commandSets.AddRange(commandBuilder.AddHeader(printerSettings, dimension));

            foreach (var marker in markersToPrint)
            {
                var templateResult = _printingTemplateService.CreateTemplateCommandsSet(markingDocument, marker, media, printerSettings, options);

                // Refreshed component values are computed for each marker using its data and
                // ordering number, then passed to the builder instead of the raw template
                // components.
                var componentsToRefresh = _printingTemplateValueRefreshService.Refresh(marker.Data, templateResult.Components, marker.OrderingNumber, markingDocument);

                var settings = new NavigatorMediaSettings(false, (MarkerOrientation)markingDocument.DocumentSettings.MarkerOrientation);

                commandSets.AddRange(commandBuilder.AddMarkerCommand(marker, componentsToRefresh, media, templateResult, printSettings, settings));
            }

            // The end block gets the total copies of all markers; markers with 3 and 1 copies give
            // 4.
            commandSets.AddRange(commandBuilder.EndDocument(dimension, markersToPrint.Sum(x=>x.NumberOfCopies)));

            // The whole job is returned as a single byte array in a one-item list.
            return new PrintCommandResult(new List<byte[]> { commandSets.ToArray() });
        }
    }
}
