/*
 * Turns a marking document into printer command sets, each a batch of bytes, and builds the
 * connector commands that drive each print step. PrintDocument deserializes the document template,
 * then selects and orders the markers by the print ranges. It groups them into bundles and appends
 * each bundle's template, line data and new-page bytes to a running batch. CompleteBatch,
 * CompleteSet and ProcessCommandBatch close a batch through AddBatch, which appends a print or
 * save-on-printer trailer, and a fresh batch starts with the delete-all command.
 * RalsalorBatchContainer holds the shared state: the open batch, its accumulated length and the
 * running total used for expected storage.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Properties;
using Ralsalor.Printing.TSeriesDevices.ViewModel;
using IMedia = Ralsalor.Domain.Entities.AppSettings.IMedia;

namespace Ralsalor.Printing.TSeriesDevices.Services;

public abstract class TSeriesPrintingServiceBase : ITSeriesPrintingService
{
    private readonly ITSeriesPrinterNativeCommandsService _printerNativeCommandsService;
    private readonly IPrintingCommandsService _printingCommandsService;
    private readonly ISerializer _serializer;
    private readonly IPrinterConnectorCommandBuilder _printerConnectorCommandBuilder;
    private readonly IRalsalorPrintBundleBuilder _ralsalorPrintBundleBuilder;
    private readonly IMediaRepository _mediaRepository;
    private readonly System.Func<IPrintDialogPrinterSettingsViewModel> _createPrintDialogPrinterSettingsViewModel;

    protected TSeriesPrintingServiceBase(ITSeriesPrinterNativeCommandsService printerNativeCommandsService,
        IPrintingCommandsService printingCommandsService,
        ISerializer serializer,
        IPrinterConnectorCommandBuilder printerConnectorCommandBuilder,
        IRalsalorPrintBundleBuilder ralsalorPrintBundleBuilder,
        IMediaRepository mediaRepository,
        System.Func<IPrintDialogPrinterSettingsViewModel> createPrintDialogPrinterSettingsViewModel)
    {
        _printerNativeCommandsService = printerNativeCommandsService;
        _printingCommandsService = printingCommandsService;
        _serializer = serializer;
        _printerConnectorCommandBuilder = printerConnectorCommandBuilder;
        _ralsalorPrintBundleBuilder = ralsalorPrintBundleBuilder;
        _mediaRepository = mediaRepository;
        _createPrintDialogPrinterSettingsViewModel = createPrintDialogPrinterSettingsViewModel;
    }

    public PrintCommandResult PrintDocument(IMarkingDocument markingDocument, int maxBufferSize,
        IPrintSettings printSettings)
    {
        var media = _mediaRepository.GetById(markingDocument.MediaId);
        ((IStorablePrintDialogPrinterSettings)printSettings.PrinterSettings).Finish(markingDocument.DeviceId, media.MediaDimension.Id);

        // A batch is closed once its accumulated content length would reach a quarter of
        // maxBufferSize, using integer division; for example, 4096 gives 1024 and 10 gives 2.
        var bufferDivisionWeight = maxBufferSize / 4;

        var printerCommandsSets = new List<PrinterCommandsSet>();

        var parts = DeserializeDocumentParts(markingDocument.MarkerTemplate);
        var markerFrame = parts.OfType<IFrameSettings>().FirstOrDefault();
        var markerTextBoxes = parts.OfType<ITextBoxSettings>().ToList();

        // Tracks whether the open batch already holds the document template bytes, so consecutive
        // bundles without their own template share one copy; a bundle with its own template clears
        // it, so the next plain bundle adds the document template again.
        var isDocumentTemplateCommandsSetIncluded = false;

        var batchContainer = new RalsalorBatchContainer
        {
            DocumentTemplateCommandsSet = _printingCommandsService.CreateTemplateCommandsSet(markerFrame, markerTextBoxes.First(), markerTextBoxes.Count),
            NewPageCommand = _printerNativeCommandsService.NewPageCommand,
            DeleteAllCommand = _printerNativeCommandsService.DeleteAllCommand,
            PrintCommand = _printingCommandsService.PrintCommand(markingDocument.MediaId, printSettings, markingDocument.DocumentSettings, 1)
        };

        // Every batch begins with the delete-all command bytes.
        batchContainer.Batch = CreateBatch(batchContainer.DeleteAllCommand);

        var markers = GetMarkers(markingDocument, printSettings);
        var bundles = _ralsalorPrintBundleBuilder.GenerateBundle(markers, printSettings);

        // This is null when the settings are not this view model type; GetProgressFactor then
        // reports zero.
        var printDialogPrinterSettingsViewModel = printSettings.PrinterSettings as IPrintDialogPrinterSettingsViewModel;

        foreach (var bundle in bundles)
        {
            // Set only when this bundle's own bytes carry the document template, and passed to
            // CompleteBatch so that a new batch opened for this bundle does not get a second copy.
            var isNewSeries = false;

            var builder = new List<byte>();
            IList<ITextBoxSettings> textBoxes;

            var userDefinedTemplate = bundle.Marker.MarkerTemplate;
            // A marker with its own template puts that template's commands in front of its data on
            // every bundle, and that template's text boxes decide which values are taken.
            if (userDefinedTemplate is not null)
            {
                var userTemplateParts = DeserializeDocumentParts(userDefinedTemplate);
                var userTemplateFrame = userTemplateParts.OfType<IFrameSettings>().FirstOrDefault();
                textBoxes = userTemplateParts.OfType<ITextBoxSettings>().ToList();
                var commandsSet = _printingCommandsService.CreateTemplateCommandsSet(userTemplateFrame, textBoxes.First(), textBoxes.Count);
                builder.AddRange(commandsSet);
                isDocumentTemplateCommandsSetIncluded = false;
            }
            else
            {
                if (!isDocumentTemplateCommandsSetIncluded)
                {
                    builder.AddRange(batchContainer.DocumentTemplateCommandsSet);
                    isDocumentTemplateCommandsSetIncluded = true;
                    isNewSeries = true;
                }

                textBoxes = markerTextBoxes;
            }

            // Values follow text-box order and are matched by key against the marker data; a box
            // without a matching key gets an empty string, so there are always as many values as
            // text boxes.
            var values = textBoxes.Select(x => bundle.Marker.Data.FirstOrDefault(data => data.Key == x.Id)?.Value ?? string.Empty).ToArray();
            bundle.ContentLength = CalculateBundleLength(values);
            builder.AddRange(_printingCommandsService.CreateLinesDataCommandSet(bundle.Copies, values));
            builder.AddRange(batchContainer.NewPageCommand);
            // The check runs before the bundle is appended, so a bundle that would reach the limit
            // opens the next batch. For example, with a limit of 1024, a count of 1000 and a
            // bundle of 30, 1030 ≥ 1024, so the old batch closes and the new one starts at 30.
            if (batchContainer.BatchCount + bundle.ContentLength >= bufferDivisionWeight)
                CompleteBatch(batchContainer, printerCommandsSets, userDefinedTemplate, isNewSeries, printDialogPrinterSettingsViewModel);

            batchContainer.Batch.AddRange(builder);
            batchContainer.BatchCount += bundle.ContentLength;

            // Only the last bundle of a set completes the set, and a true result ends the loop, so
            // later bundles are not processed.
            if (!bundle.LastInSet) continue;
            if (CompleteSet(batchContainer, printerCommandsSets, userDefinedTemplate, printSettings, markingDocument,
                    isNewSeries, printDialogPrinterSettingsViewModel)) break;
        }

        // The open batch's length is added to the total; it is emitted only if it holds bundle
        // content, and a zero count means only the leading commands are in it or it was already
        // emitted by CompleteSet.
        batchContainer.Increment(batchContainer.BatchCount);
        if (batchContainer.BatchCount > 0)
            AddBatch(batchContainer.Batch, batchContainer.PrintCommand, printerCommandsSets, printDialogPrinterSettingsViewModel);

        return new PrintCommandResult(printerCommandsSets,
            expectedStorage: GetProgressFactor(printDialogPrinterSettingsViewModel, batchContainer.TotalCount));
    }

    private bool CompleteSet(RalsalorBatchContainer batchContainer, List<PrinterCommandsSet> printerCommandsSets,
        IMarkerTemplate markerTemplate, IPrintSettings printSettings, IMarkingDocument markingDocument,
        bool isNewSeries, IPrintDialogPrinterSettingsViewModel printDialogPrinterSettingsViewModel)
    {
        // In series sorting, a set completing while no batch has been emitted yet is expanded into
        // copy-limited print batches and ends the document. The total counts the batch once per
        // emitted print batch; for example, 25 copies give 2 repeats, so the batch length is
        // counted 3 times.
        if (printSettings.SortingMode == SortingMode.Series && printerCommandsSets.Count == 0)
        {
            var batchRepeatLength = ProcessCommandBatch(batchContainer.Batch, markingDocument, printerCommandsSets, printSettings, printDialogPrinterSettingsViewModel);
            batchContainer.Increment(batchContainer.BatchCount * (batchRepeatLength + 1));
            batchContainer.BatchCount = 0;
            return true;
        }

        // The bundle is already in the closed batch, so the new batch must carry the template itself.
        CompleteBatch(batchContainer, printerCommandsSets, markerTemplate, false, printDialogPrinterSettingsViewModel);

        return false;
    }

    private void CompleteBatch(RalsalorBatchContainer batchContainer, List<PrinterCommandsSet> printerCommandsSets,
        IMarkerTemplate markerTemplate, bool isNewSeries, IPrintDialogPrinterSettingsViewModel printDialogPrinterSettingsViewModel)
    {
        AddBatch(batchContainer.Batch, batchContainer.PrintCommand, printerCommandsSets, printDialogPrinterSettingsViewModel);

        batchContainer.Batch = CreateBatch(batchContainer.DeleteAllCommand);
        batchContainer.Increment(batchContainer.BatchCount);
        batchContainer.BatchCount = 0;

        // The new batch gets the document template only when the bundle has no template of its own
        // and its bytes do not already carry one; this matters because delete-all opens every
        // batch.
        if (markerTemplate is null && !isNewSeries)
            batchContainer.Batch.AddRange(batchContainer.DocumentTemplateCommandsSet);
    }

    private int ProcessCommandBatch(List<byte> currentBuffer, IMarkingDocument markingDocument,
        ICollection<PrinterCommandsSet> printerCommandsSets, IPrintSettings printSettings,
        IPrintDialogPrinterSettingsViewModel printDialogPrinterSettingsViewModel)
    {
        // Copies are split into print commands of at most 10. Each full chunk gets a byte copy of
        // the batch, because AddBatch appends its trailer to the list it receives and stores that
        // list. For example, 23 copies give two batches of 10 and a final one of 3, and the method
        // returns 2.
        const int maxPrintCopies = 10;

        var bufferRepeatLength = 0;

        var copies = printSettings.Copies;

        while (copies > maxPrintCopies)
        {
            var postCommands = _printingCommandsService.PrintCommand(markingDocument.MediaId, printSettings, markingDocument.DocumentSettings, maxPrintCopies);
            var buffer = new byte[currentBuffer.Count];
            currentBuffer.CopyTo(buffer);
            AddBatch(buffer.ToList(), postCommands, printerCommandsSets, printDialogPrinterSettingsViewModel);
            copies -= maxPrintCopies;
            bufferRepeatLength++;
        }

        var printCommands = _printingCommandsService.PrintCommand(markingDocument.MediaId, printSettings, markingDocument.DocumentSettings, copies);
        AddBatch(currentBuffer, printCommands, printerCommandsSets, printDialogPrinterSettingsViewModel);

        return bufferRepeatLength;
    }

    public IList<IPrinterConnectorCommand> BuildPrintCommands(IPrintStepStatus stepStatus, IDeviceViewModel requestPrinter)
    {
        if (stepStatus is not RalsalorPrintStepStatus ralsalorPrintStepStatus)
            return new List<IPrinterConnectorCommand>();

        var isPrinting = ralsalorPrintStepStatus.Status?.IsPrinting ?? false;
        // Storage is tracked only when the step expects storage and the device code equals 26.
        var hasStorage = ralsalorPrintStepStatus.ExpectedStorage > 0 && requestPrinter.DeviceCode == 26;

        // Before the first step of a job saved to the printer, memory space is queried on its own
        // (the free space found with the device may be stale), and no batch is sent.
        if (!ralsalorPrintStepStatus.IsStarted && hasStorage)
        {
            return new List<IPrinterConnectorCommand>
            {
                _printerConnectorCommandBuilder.BuildMemorySpaceInformationCommand()
            };
        }

        if (!stepStatus.IsStarted)
        {
            // The batch number advances once per step before the batch command is built, mutating
            // the shared status object.
            ralsalorPrintStepStatus.BatchNumber++;
            stepStatus = ralsalorPrintStepStatus;
        }

        var result = new List<IPrinterConnectorCommand>();
        // A batch is sent only while the printer is not printing and a batch remains; status and
        // error queries always follow, in that order.
        if (!isPrinting && HasBatchToProcess(ralsalorPrintStepStatus))
            result.Add(_printerConnectorCommandBuilder.BuildPrintBatchCommand(stepStatus));

        result.Add(_printerConnectorCommandBuilder.BuildStatusCommand());
        result.Add(_printerConnectorCommandBuilder.BuildErrorCommand());

        if (hasStorage) result.Add(_printerConnectorCommandBuilder.BuildMemorySpaceInformationCommand());

        return result;
    }

    /// <summary>
    /// BatchNumber must be an index below Batches.Count, and -1 is excluded explicitly.
    /// </summary>
    private static bool HasBatchToProcess(RalsalorPrintStepStatus status) => status.BatchNumber < status.Batches.Count && status.BatchNumber != -1;

    public IList<IPrinterConnectorCommand> BuildStatusCommands() => new List<IPrinterConnectorCommand>
    {
        _printerConnectorCommandBuilder.BuildStatusCommand(),
        _printerConnectorCommandBuilder.BuildErrorCommand()
    };

    public IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
    {
        var printerSettings = _createPrintDialogPrinterSettingsViewModel();
        // Opening the settings for a non-printing run makes them save on the printer.
        printerSettings.SaveOnPrinter = !print;
        var media = _mediaRepository.GetById(markingDocument.MediaId);
        printerSettings.Init(markingDocument.DeviceId, media.MediaDimension);

        return printerSettings;
    }

    /// <summary>
    /// Reports zero unless the job saves on the printer; otherwise it returns four times the total
    /// length, so 500 gives 2000.
    /// </summary>
    private static int GetProgressFactor(IPrintDialogPrinterSettingsViewModel printDialogPrinterSettingsViewModel, int totalCommandLength)
    {
        if (printDialogPrinterSettingsViewModel == null || !printDialogPrinterSettingsViewModel.SaveOnPrinter)
            return 0;

        return totalCommandLength * 4;
    }

    /// <summary>
    /// For example, values "AB", "C" and "" give 2 + 3 + 3 = 8.
    /// </summary>
    private static int CalculateBundleLength(ICollection<string> texts) => 2 + texts.Count + texts.Sum(x => x.Length);

    private static List<IMarker> GetMarkers(IMarkingDocument markingDocument, IPrintSettings printSettings)
    {
        var markerRangesToPrint = new List<IMarker>();

        // Skip and Take clamp at the end of the marker list, so a range past the end yields fewer
        // markers or none, and overlapping ranges repeat markers.
        foreach (var range in printSettings.Range)
            markerRangesToPrint.AddRange(markingDocument.Markers.Skip(range.StartIndex).Take(range.Length));

        // Reverses the whole concatenated selection, not each range separately.
        if (printSettings.ReverseOrder)
            markerRangesToPrint.Reverse();

        return markerRangesToPrint;
    }

    private static List<byte> CreateBatch(IEnumerable<byte> deleteAllCommand) => new(deleteAllCommand);

    private void AddBatch(List<byte> batch, IEnumerable<byte> postCommands, ICollection<PrinterCommandsSet> printerCommandsSets, IPrintDialogPrinterSettingsViewModel printDialogPrinterSettingsViewModel)
    {
        // When saving on the printer, the trailer is the save command built from the folder, the
        // file name and this set's index, which is the count before it is added, so the first set
        // gets 0; postCommands is then ignored.
        var fileHeader = !printDialogPrinterSettingsViewModel.SaveOnPrinter
            ? postCommands
            : _printerNativeCommandsService.SaveOnPrinter(printDialogPrinterSettingsViewModel.FolderName,
                printDialogPrinterSettingsViewModel.FileName, printerCommandsSets.Count);

        batch.AddRange(fileHeader);

        // The batch list itself is stored, not a copy.
        printerCommandsSets.Add(new PrinterCommandsSet(batch));
    }

    private List<IComponentSettings> DeserializeDocumentParts(IMarkerTemplate x)
    {
        var content = x.Content;
        return _serializer.Deserialize<List<IComponentSettings>>(content);
    }
}
