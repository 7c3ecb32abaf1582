/*
 * Shared base for thermo printing services, where subclasses implement PrintDocument. It builds
 * dialog printer settings from the document's media and produces status and batch commands through
 * the command builder. Static helpers choose the markers to print, work out content width and
 * detect print-out size changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Printing.GridReliant.Thermo.Services {
    public abstract class ThermoPrintingService : IThermoPrintingService {
        private readonly IMediaRepository mediaRepository;
        private readonly Func<IThermoPrintDialogPrinterSettings> createPrintDialogPrinterSettings;
        private readonly IPrinterConnectorCommandBuilder printerConnectorCommandBuilder;

        public abstract PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings, DeviceOptions options);

        protected ThermoPrintingService(IMediaRepository mediaRepository, Func<IThermoPrintDialogPrinterSettings> createPrintDialogPrinterSettings, IPrinterConnectorCommandBuilder printerConnectorCommandBuilder) {
            this.mediaRepository = mediaRepository;
            this.createPrintDialogPrinterSettings = createPrintDialogPrinterSettings;
            this.printerConnectorCommandBuilder = printerConnectorCommandBuilder;
        }

        public IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize) {
            var printerSettings = createPrintDialogPrinterSettings();
            printerSettings.AutoSize = autoSize;
            var media = mediaRepository.GetById(markingDocument.MediaId);
            // Init needs the media's dimension, so the media is first looked up by the document's
            // MediaId.
            printerSettings.Init(markingDocument.DeviceId, media.MediaDimension);
            return printerSettings;
        }
        
        public byte[] PrinterStatusQuery() { return printerConnectorCommandBuilder.BuildStatusCommand().Buffer; }
        
        public IList<IPrinterConnectorCommand> BuildCommands(IPrintStepStatus stepStatus) {
            var commandList = new List<IPrinterConnectorCommand> {
                printerConnectorCommandBuilder.BuildStatusCommand(),
                printerConnectorCommandBuilder.BuildPrintBatchCommand(stepStatus),
            };
            // The status command comes first. The builder may return null for either command, and
            // a null is dropped, so the list holds zero, one or two commands.
            commandList.RemoveAll(x => x == null);
            return commandList;
        }

        protected static bool DifferentPrintOutSize(decimal lastContentWidth, decimal markerWidth, IFrameSettings lastFrame, IFrameSettings markerFrame, int id, bool differentOffsets) {
            // A negative id never counts as a change. Otherwise a different content width, left or
            // top margin or cut option, or a true differentOffsets, reports a new size.
            return id >= 0 && ((lastContentWidth != markerWidth || lastFrame?.MarginLeftInMm != markerFrame.MarginLeftInMm || lastFrame.MarginTopInMm != markerFrame.MarginTopInMm || lastFrame.CutOption != markerFrame.CutOption) || differentOffsets);
        }

        protected static decimal CalculateContentWidth(IFrameSettings documentFrame, TemplateResult templateResult) {
            if (documentFrame.Width == 0 && templateResult.GridDimension == null) {
                return -1;
            }
            // Frame width minus equal margins on both sides, e.g. width 50 with left margin 2
            // gives 46. Without a frame width, the grid's column sizes are summed and divided by
            // 12, e.g. 120 and 120 give 20.
            return documentFrame.Width != 0 ? documentFrame.Width - 2 * documentFrame.MarginLeftInMm : templateResult.GridDimension.ColumnsDimension.Sum() / 12m;
        }

        protected static List<IMarker> GetMarkersListFromDocument(IMarkingDocument markingDocument, IPrintSettings printSettings) {
            var allMarkers = new List<IMarker>();
            // Ranges are appended in the order given. Skip and Take clamp a range that runs past
            // the end, and overlapping ranges repeat markers. E.g. ranges (0,2) and (5,1) over A
            // to F give A,B,F, which reversal turns into F,B,A.
            foreach (var range in printSettings.Range) {
                allMarkers.AddRange(markingDocument.Markers.Skip(range.StartIndex).Take(range.Length));
            }
            if (printSettings.ReverseOrder) {
                allMarkers.Reverse();
            }
            return allMarkers;
        }
    }
}
