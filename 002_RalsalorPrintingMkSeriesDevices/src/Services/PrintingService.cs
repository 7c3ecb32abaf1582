/*
 * Turns a marking document into printer bytes by resolving its media, finishing the MK dialog
 * settings, building a document template and picking the first command builder that supports the
 * media dimension. Markers chosen by the print ranges are walked in order. A template command is
 * emitted only when the printable width, frame margins or cut option change from the last one
 * sent, and each marker's own command follows it. All marker output shares one byte array, and
 * continuous media adds a separate feed command. Status and connector calls pass straight to
 * injected services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Responses;
using Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PrintingService : IPrintingService
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IPrintingTemplateService _printingTemplateService;
        private readonly IMediaRepository _mediaRepository;
        private readonly IPrintingTemplateValueRefreshService _printingTemplateValueRefreshService;
        /// <summary>
        /// Checked in array order by PrintDocument, and the first builder whose IsSupported accepts
        /// the media dimension wins, so order decides between builders that both match.
        /// </summary>
        private readonly IPrinterCommandBuilder[] _printerCommandBuilders;
        /// <summary>
        /// Invoked on every PrinterSettings call to obtain the settings object that is then filled
        /// in and returned.
        /// </summary>
        private readonly Func<IMkPrintDialogPrinterSettings> _createPrintDialogPrinterSettings;
        private readonly IPrinterConnectorCommandBuilder _printerConnectorCommandBuilder;

        public PrintingService(
            IPrinterNativeCommandsService printerNativeCommandsService,
            IPrintingTemplateService printingTemplateService,
            IMediaRepository mediaRepository,
            Func<IMkPrintDialogPrinterSettings> createPrintDialogPrinterSettings,
            IPrinterConnectorCommandBuilder printerConnectorCommandBuilder,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IPrinterCommandBuilder[] printerCommandBuilders)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
            _printingTemplateService = printingTemplateService;
            _mediaRepository = mediaRepository;
            _createPrintDialogPrinterSettings = createPrintDialogPrinterSettings;
            _printingTemplateValueRefreshService = printingTemplateValueRefreshService;
            _printerCommandBuilders = printerCommandBuilders;
            _printerConnectorCommandBuilder = printerConnectorCommandBuilder;
        }


        public IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
        {
            var printerSettings = _createPrintDialogPrinterSettings();
            printerSettings.AutoSize = autoSize;
            // The media is looked up only for its dimension id; Init receives the document's
            // device id and that id after AutoSize is set.
            var media = _mediaRepository.GetById(markingDocument.MediaId);
            printerSettings.Init(markingDocument.DeviceId, media.MediaDimension.Id);
            return printerSettings;
        }

        public PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings, DeviceOptions options)
        {
            var command = new List<byte>();
            var media = _mediaRepository.GetById(markingDocument.MediaId);
            // The dialog settings must be the MK implementation or the cast throws
            // InvalidCastException; Finish gets the same device and dimension ids that Init
            // received.
            var printerSettings = (IMkPrintDialogPrinterSettings)printSettings.PrinterSettings;
            printerSettings.Finish(markingDocument.DeviceId, media.MediaDimension.Id);
            // This document-level template carries no text values and is reused for markers
            // without their own template when the frame has a fixed width.
            var template = _printingTemplateService.CreateTemplateCommandsSet(markingDocument, markingDocument.MarkerTemplate, media, new List<TextModel>(), printerSettings, options);

            // Single requires exactly one frame component; none or several throw.
            var documentFrame = template.Components.OfType<IFrameSettings>().Single();
            var documentContentWidthMm = CalculateContentWidth(documentFrame, template);

            var markerCommandBuilder = _printerCommandBuilders.FirstOrDefault(x => x.IsSupported(media.MediaDimension));

            // No builder for this media dimension means nothing can be printed, so the job fails
            // before any bytes are produced.
            if (markerCommandBuilder == null)
            {
                throw new NotSupportedException();
            }

            markerCommandBuilder.Initialize(media.MediaDimension);
            // Ranges are applied before the builder expands the list, e.g. ranges (0,2) and (5,1)
            // pick markers 0, 1 and 5.
            var markerToPrintList = GetMarkersListFromDocument(markingDocument, printSettings);
            var printOutMarkerList = markerCommandBuilder.CreateMarkersListToPrint(
                markerToPrintList, markingDocument, printSettings, media.MediaDimension);

            // Every job begins by clearing stored PNG images and setting millimetre units, ahead
            // of any template or marker command.
            command.AddRange(_printerNativeCommandsService.RemoveAllPngImagesFromPrinterMemoryCommand());
            command.AddRange(_printerNativeCommandsService.SetMillimetersUnitCommand());

            // These track the last template sent; starting from null and decimal.MinValue, the
            // first marker with a non-negative Id and a real width always emits its template.
            IFrameSettings lastFrame = null;
            var lastContentWidth = decimal.MinValue;
            foreach (var marker in printOutMarkerList)
            {
                IFrameSettings frame;
                decimal contentWidthMm;
                TemplateResult markerPrintoutTemplate;
                if (marker.MarkerTemplate == null)
                {
                    frame = documentFrame;
                    // A fixed-width frame gives a width independent of text, so the prebuilt
                    // template is reused; a zero-width frame is rebuilt with this marker's values
                    // and its width read from the new grid.
                    if (documentFrame.Width > 0)
                    {
                        contentWidthMm = documentContentWidthMm;
                        markerPrintoutTemplate = template;
                    }
                    else
                    {
                        var notEmptyText = GetNotEmptyTextModels(marker);
                        markerPrintoutTemplate = _printingTemplateService.CreateTemplateCommandsSet(
                            markingDocument, markingDocument.MarkerTemplate, media, notEmptyText, printerSettings, options);
                        contentWidthMm = CalculateContentWidth(documentFrame, markerPrintoutTemplate);
                    }
                }
                else
                {
                    // A marker with its own template uses that template's frame, not the document
                    // frame, for width and change checks.
                    var notEmptyText = GetNotEmptyTextModels(marker);
                    markerPrintoutTemplate = _printingTemplateService.CreateTemplateCommandsSet(
                        markingDocument, marker.MarkerTemplate, media, notEmptyText, printerSettings, options);
                    frame = markerPrintoutTemplate.Components.OfType<IFrameSettings>().Single();
                    contentWidthMm = CalculateContentWidth(frame, markerPrintoutTemplate);
                }

                var components = markerPrintoutTemplate.Components;
                var dimension = markerPrintoutTemplate.GridDimension;

                // Resending the template only on change keeps consecutive markers of the same size
                // from repeating it; when skipped, the marker still uses this iteration's
                // components and grid.
                if (DifferentPrintOutSize(lastContentWidth, contentWidthMm, lastFrame, frame, marker.Id))
                {
                    command.AddRange(markerPrintoutTemplate.Command);
                    lastContentWidth = contentWidthMm;
                    lastFrame = frame;
                }

                // Only the MK10DH device with a frame that is not double-sided gets the extra
                // enter command.
                var needsEnterCommand = !(frame is IDoubleSideFrameSettings) && markingDocument.DeviceId == PrintersCodes.Mk10Dh;
                // Marker data and ordering number are resolved against this iteration's
                // components, so values follow whichever template was chosen above.
                var markerValues = _printingTemplateValueRefreshService.Refresh(
                    marker.Data, components, marker.OrderingNumber, markingDocument);

                command.AddRange(markerCommandBuilder.AddMarkerCommand(
                    marker, markerValues, media, components, dimension, printSettings, needsEnterCommand));
            }

            // Everything so far goes out as one byte array; the feed command, when present, is a
            // second entry.
            var printCommandResult = new PrintCommandResult(new List<byte[]>() { command.ToArray() });
            if (media.MediaDimension.MediaType.IsContinous)
            {
                printCommandResult.Commands.Add(_printerNativeCommandsService.FeedCommand());
            }

            return printCommandResult;
        }

        /// <summary>
        /// Every entry of the marker data becomes a TextModel, none filtered out; an empty data set
        /// yields one default TextModel so the template is never built from an empty list.
        /// </summary>
        private static List<TextModel> GetNotEmptyTextModels(IMarker marker)
        {
            var notEmptyText = marker.Data.Select(x => new TextModel
            {
                Id = x.Key,
                Value = x.Value
            }).ToList();
            if (notEmptyText.Count == 0)
            {
                notEmptyText.Add(new TextModel());
            }

            return notEmptyText;
        }

        public byte[] PrinterStatusQuery()
        {
            return _printerNativeCommandsService.PrinterStatusQuery();
        }

        public PrinterStatus ParsePrinterStatusResponse(byte[] response)
        {
            return _printerNativeCommandsService.ParsePrinterStatusResponse(response);
        }

        public IList<IPrinterConnectorCommand> BuildCommands(IPrintStepStatus stepStatus)
        {
            // Status comes first and the batch command second; either builder may return null, and
            // those are removed, so the list holds zero to two commands.
            var result = new List<IPrinterConnectorCommand>()
            {
                _printerConnectorCommandBuilder.BuildStatusCommand(),
                _printerConnectorCommandBuilder.BuildPrintBatchCommand(stepStatus)
            };

            result.RemoveAll(x => x == null);

            return result;
        }

        private static bool DifferentPrintOutSize(
            decimal lastContentWidth,
            decimal markerWidth,
            IFrameSettings lastFrame,
            IFrameSettings markerFrame,
            int id)
        {
            // Markers with a negative Id never trigger a template resend and never update the
            // tracked width or frame.
            return id >= 0 &&
                (lastContentWidth != markerWidth || DifferentPrintOutFrameSize(lastFrame, markerFrame));
        }

        private static bool DifferentPrintOutFrameSize(
            IFrameSettings lastFrame,
            IFrameSettings markerFrame)
        {
            // The null-conditional lets the first comparison run when no template has been sent
            // yet, and a difference there short-circuits before lastFrame is dereferenced.
            var lastMarginLeft = lastFrame?.MarginLeftInMm;
            var currentMarginLeft = markerFrame.MarginLeftInMm;
            return lastMarginLeft != currentMarginLeft ||
                lastFrame.MarginTopInMm != markerFrame.MarginTopInMm ||
                lastFrame.CutOption != markerFrame.CutOption;
        }

        private static decimal CalculateContentWidth(IFrameSettings documentFrame, TemplateResult templateResult)
        {
            // A zero-width frame with no grid has no measurable width, so decimal.MinValue serves
            // as the width value.
            if (documentFrame.Width == 0 && templateResult.GridDimension == null)
            {
                return decimal.MinValue;
            }

            // Fixed width subtracts the left margin on both sides, e.g. width 50 and margin 5 give
            // 40; otherwise columns 120 and 120 give 240 / 12 = 20.
            return documentFrame.Width != 0
                ? documentFrame.Width - 2 * documentFrame.MarginLeftInMm
                : templateResult.GridDimension.ColumnsDimension.Sum() / 12m;
        }

        private static List<IMarker> GetMarkersListFromDocument(
            IMarkingDocument markingDocument,
            IPrintSettings printSettings)
        {
            var result = new List<IMarker>();
            // Skip and Take clamp out-of-range bounds to fewer or no markers, and overlapping
            // ranges add the same marker more than once.
            foreach (var range in printSettings.Range)
            {
                result.AddRange(markingDocument.Markers.Skip(range.StartIndex).Take(range.Length));
            }

            // The whole combined list is reversed, e.g. markers 0, 1, 5 print as 5, 1, 0.
            if (printSettings.ReverseOrder)
            {
                result.Reverse();
            }

            return result;
        }
    }
}
