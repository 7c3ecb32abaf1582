/*
 * Turns a marking document into serial-ready Falcon print batches. PrintDocument selects markers
 * by range and lets the first composer that supports the media's grid build the print list. It
 * then wraps each marker in a view model and splits them into page-sized groups. For each page,
 * CreatePrintingBatches renders a bitmap, converts it to movements, shifts them to the sheet's
 * position and packs the movement commands into batches, limited by the buffer size. The first
 * batch of each page starts with a set-up preamble. Batch numbers run on across pages, and
 * BuildCommands pairs a status query with the command for one print step.
 */
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.EngravingDevices.Extensions;
using Ralsalor.Printing.EngravingDevices.Factories;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Events;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconPrintingService : IFalconPrintingService
    {
        private readonly IFalconMarkersPageImageRenderer markersPageImageRenderer;
        private readonly IFalconNativeCommandService falconNativeCommandService;
        private readonly IEnumerable<IMarkerListComposer> markerListComposers;
        private readonly IMediaRepository mediaRepository;
        private readonly IMarkerViewModelFactory markerViewModelFactory;
        /// <summary>
        /// This field is not readonly because the NavigatorViewModelCreatedEvent subscription sets
        /// it. It stays null until that event is published, and null is then passed to the view
        /// model factory.
        /// </summary>
        private INavigatorViewModelCore navigatorViewModel;
        private readonly IMovementGenerator movementGenerator;
        private readonly IFalconConnectorCommandBuilder falconConnectorCommandBuilder;
        /// <summary>
        /// The power and speed settings count steps above these bases; see the GCodeOptions built
        /// in PrintDocument.
        /// </summary>
        private const int MinPowerLevel = 40;
        private const int StepPowerLevel = 5;
        private const int DefaultSpeed = 8000;
        private const int StepSpeed = 1000;

        public FalconPrintingService(
            IEnumerable<IFalconMarkersPageImageRenderer> falconMarkersPageImageRenderers,
            IFalconNativeCommandService falconNativeCommandService,
            IMediaRepository mediaRepository,
            IEnumerable<IMarkerListComposer> markerListComposers,
            IMarkerViewModelFactory markerViewModelFactory,
            IEventAggregator eventAggregator,
            IMovementGenerator movementGenerator,
            IFalconConnectorCommandBuilder falconConnectorCommandBuilder)
        {
            // Single throws unless exactly one registered renderer supports MarkerDataPrint, so
            // registering a second print renderer breaks construction.
            markersPageImageRenderer = falconMarkersPageImageRenderers.Single(e =>
                e.IsSupported(RenderingOutputs.MarkerDataPrint));

            this.falconNativeCommandService = falconNativeCommandService;
            this.mediaRepository = mediaRepository;
            this.markerListComposers = markerListComposers;
            this.markerViewModelFactory = markerViewModelFactory;
            this.movementGenerator = movementGenerator;
            this.falconConnectorCommandBuilder = falconConnectorCommandBuilder;

            // The null-conditional skips subscribing if GetEvent returns null.
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()
                ?.Subscribe(e => navigatorViewModel = e);
        }


        public FalconPrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize, IPrintSettings printSettings)
        {
            var media = mediaRepository.GetById(markingDocument.MediaId);
            // The cast throws InvalidCastException before any printing work starts if the media's
            // dimension is not an IPglMediaDimension.
            var pglMediaDimension = (IPglMediaDimension)media.MediaDimension;

            ((IFalconPrintDialogPrinterSettings)printSettings.PrinterSettings).Finish(markingDocument.DeviceId, media.MediaDimension.Id);

            var selectedMarkers = GetSelectedMarkers(markingDocument, printSettings);

            // First throws if no composer supports the dimension; when several do, enumeration
            // order decides.
            IEnumerable<IMarker> markersToPrint = markerListComposers
                    .First(e => e.IsSupported(pglMediaDimension))
                    .CreateMarkersListToPrint(
                        selectedMarkers,
                        markingDocument,
                        pglMediaDimension,
                        printSettings.FirstOnly,
                        printSettings.Copies,
                        printSettings.SortingMode,
                        printSettings.PrinterSettings);

            var markerViewModels = new List<IMarkerViewModel>();

            foreach (var marker in markersToPrint)
            {
                var markerViewModel = markerViewModelFactory.CreateFor(
                    marker,
                    markingDocument.MarkerTemplate.Content,
                    media,
                    navigatorViewModel);

                markerViewModels.Add(markerViewModel);
            }

            var printMediaSettings = (FalconPrintDialogPrinterSettings)printSettings.PrinterSettings;

            var pageSettings = new PrintMediaSettings(
                height: 0,
                margin: new Printing.GridReliant.Services.Margin(0, 0),
                printerSettings: printMediaSettings);

            // Creates groups sized by Rows × Columns, and each group is handled as one page below.
            // For example, a 3 × 4 grid gives 12 per page.
            var markerViewModelChunkedBy = markerViewModels.ChunkBy(
                pglMediaDimension.Rows * pglMediaDimension.Columns);

            // The settings are step counts. Power level 4 gives 40 + 4 × 5 = 60, and print speed 2
            // gives 8000 + 2 × 1000 = 10000.
            var printingOptions = new GCodeOptions
            {
                PowerLevel = MinPowerLevel + (printMediaSettings.PowerLevel * StepPowerLevel),
                Speed = DefaultSpeed + (printMediaSettings.PrintSpeed * StepSpeed)
            };

            var result = new FalconPrintCommandResult();

            // batchNumber is passed by ref, so numbering continues where the previous page
            // stopped. pageNumber++ hands the chunks 0, 1, 2 and so on.
            var pageNumber = 0;
            var batchNumber = 0;

            foreach (var chunkedMarkerViewModels in markerViewModelChunkedBy)
            {
                var batchesForPage = CreatePrintingBatches(chunkedMarkerViewModels,
                    media,
                    pageSettings,
                    printingOptions,
                    maxBufferSize,
                    pageNumber++,
                    ref batchNumber);

                result.Batches.AddRange(batchesForPage);
            }

            return result;
        }

        /// <summary>
        /// The status bytes here come from the connector command builder, not from the native
        /// command service's status query.
        /// </summary>
        public byte[] PrinterStatusQuery() => falconConnectorCommandBuilder.BuildStatusCommand().Buffer;
        public IList<IPrinterConnectorCommand> BuildCommands(IPrintStepStatus stepStatus)
        {
            // Other step types get an empty list rather than an exception.
            if (!(stepStatus is FalconPrintStepStatus))
            {
                return new List<IPrinterConnectorCommand>();
            }
            var cmds = new List<IPrinterConnectorCommand>
            {
                falconConnectorCommandBuilder.BuildStatusCommand(),
                falconConnectorCommandBuilder.BuildPrintBatchCommand(stepStatus)
            };

            // Null entries are dropped, and any remaining commands keep the status-then-batch
            // order.
            cmds.RemoveAll(e => e == null);

            return cmds;
        }

        private IList<FalconPrintBatch> CreatePrintingBatches(IList<IMarkerViewModel> markerViewModels,
            IMedia media,
            PrintMediaSettings pageSettings,
            GCodeOptions printingOptions,
            int serialPortBufferSize,
            int pageNumber,
            ref int batchNumber)
        {
            decimal rightShiftSheet;
            decimal downShiftSheet;
            {
                var relativeEncoderPositionCompensator = .5M;

                var pglMediaDimension = (IPglMediaDimension)media.MediaDimension;
                // For example, SheetLeftMargin 150 gives a shift of 150 / 10 − 0.5 = 14.5, before
                // the printer's left offset is added.
                rightShiftSheet = (pglMediaDimension.SheetLeftMargin / 10M) - relativeEncoderPositionCompensator;

                // The vertical shift is the sheet height left after the marker rows, the top
                // margin and the row gaps, plus 15. For example, SheetHeight 2970, 4 rows of 500,
                // margin 100 and spacer 20 give 2970 − 2000 − 100 + 15 − 60 = 825, which the next
                // line divides by ten to 82.5.
                downShiftSheet = pglMediaDimension.SheetHeight
                    - (pglMediaDimension.Rows * pglMediaDimension.MediaHeight) //Markers height
                    - pglMediaDimension.SheetTopMargin + 15 //Media offset top
                    - ((pglMediaDimension.Rows - 1) * pglMediaDimension.VerticalSpacer); //Space between rows

                downShiftSheet = downShiftSheet / 10M;

                // The printer offsets are added after the divide, so they are not scaled by ten.
                var printerOffsets = (IFalconPrintDialogPrinterSettings)pageSettings.PrinterSettings;
                rightShiftSheet = rightShiftSheet + printerOffsets.SheetLeftOffset;
                downShiftSheet = downShiftSheet + printerOffsets.SheetTopOffset;
            }

            // The page bitmap is disposed once this page's batches are built.
            using (Bitmap markersPageImage = markersPageImageRenderer.CreateDocumentFor(markerViewModels, media, pageSettings))
            {
                var movements = movementGenerator.Generate(markersPageImage, printingOptions);

                // Every movement is shifted in place. The loop below reads the movements again, so
                // it relies on Translate changing the movement objects and on movements yielding
                // those same objects a second time.
                movements
                    .SelectMany(e => e)
                    .ForEach(e =>
                    {
                        e.Translate(rightShiftSheet, downShiftSheet);
                    });

                var batches = new List<FalconPrintBatch>();
                var batch = new FalconPrintBatch { PageNumber = pageNumber, BatchNumber = batchNumber++ };
                // Only the first batch of each page gets this preamble of alarm lock kill, homing,
                // initial settings, power and speed. Batches started by a split below begin
                // directly with movements.
                batch.Commands.AddRange(falconNativeCommandService.AlarmLockKillCommand());
                batch.Commands.AddRange(falconNativeCommandService.HomingCycleCommand());
                batch.Commands.AddRange(falconNativeCommandService.SetInitialGrblSettingsCommand());
                batch.Commands.AddRange(falconNativeCommandService.SetPowerLevel(printingOptions.PowerLevel));
                batch.Commands.AddRange(falconNativeCommandService.SetSpeed(printingOptions.Speed));

                foreach (var lineMovements in movements)
                {
                    foreach (var movement in lineMovements)
                    {
                        var commands = falconNativeCommandService.MovementCommand(movement);

                        // Commands holds bytes, so this compares byte counts. With a 128-byte
                        // buffer, 120 bytes queued and a 12-byte move, 132 > 128 starts a new
                        // batch. The preamble is not checked against the limit, and a movement
                        // longer than the buffer still lands in a fresh batch of its own.
                        if ((batch.Commands.Count + commands.Length) > serialPortBufferSize)
                        {
                            batches.Add(batch);
                            batch = new FalconPrintBatch { PageNumber = pageNumber, BatchNumber = batchNumber++ };
                        }

                        batch.Commands.AddRange(commands);
                        // Records the translated Y of the last movement placed in this batch.
                        batch.LastCommandYPosition = movement.Y;
                    }
                }

                // Power 0 and the ending settings are appended only to the page's final batch,
                // after its last movement.
                if (batch.Commands.Count > 0)
                {
                    batch.Commands.AddRange(falconNativeCommandService.SetPowerLevel(0));
                    batch.Commands.AddRange(falconNativeCommandService.SetEndingGrblSettingsCommand());
                }

                if (batch.Commands.Count > 0)
                    batches.Add(batch);
                return batches;
            }
        }

        private static List<IMarker> GetSelectedMarkers(IMarkingDocument markingDocument, IPrintSettings printSettings)
        {
            var selectedMarkers = new List<IMarker>();

            // Ranges are applied in order and concatenated, so ranges (0, 2) and (5, 1) select
            // markers 0, 1 and 5. Overlapping ranges repeat markers, and a range past the end
            // yields fewer markers or none.
            foreach (var range in printSettings.Range)
            {
                selectedMarkers.AddRange(
                    markingDocument.Markers
                        .Skip(range.StartIndex)
                        .Take(range.Length)
                );
            }

            // Reversal applies to the combined list, so the example above becomes 5, 1, 0.
            if (printSettings.ReverseOrder)
                selectedMarkers.Reverse();

            return selectedMarkers;
        }
    }
}
