/*
 * Checks the T-series USB path against a StandInTSeriesPrinter plugged into a StandInUsbBus. The
 * first test exchanges system, status and error queries through the connector and parses the
 * replies. The second builds one print batch from the default two-line template and two markers.
 * It then runs the print-step loop until the printer is idle past the last batch. The nested
 * classes subclass the printing bases for a T1000, and Printer gives BuildPrintCommands a device
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Navigator;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.UsbApi;
using TSeriesDevice;
using Xunit;
using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;
using FullCut = Norbeza.Core.Components.Enums.FullCut;

namespace Ralsalor.Tests.P003
{
    public class TSeriesDeviceTests
    {
        /// <summary>
        /// Only CreateTaskWithReturnValue, the result-returning CreateTaskContinuation and
        /// FromResult are implemented. Any other member throws NotSupportedException and fails the
        /// test that reaches it.
        /// </summary>
        private sealed class Tasks : ITaskFactoryWrapper
        {
            public Task<T> CreateTaskWithReturnValue<T>(Func<T> function) => Task.Run(function);
            public Task<TResult> CreateTaskContinuation<TResult, TArg>(Task<TArg> task, Func<Task<TArg>, TResult> continuation) => task.ContinueWith(continuation);
            public Task<TResult> FromResult<TResult>(TResult value) => Task.FromResult(value);
            public Task CreateTask(Action action) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedGuiAndContinueInGuiThread(Action action, Action uiAction, string lockUiMessage) => throw new NotSupportedException();
            public Task AwaitTaskWithLockedGuiAndContinueInGuiThread(Func<Task> action, Action uiAction, string lockUiMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(Action action, string lockUiMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedDialogAndContinueInDialogThread(Action action, Action uiAction, string lockDialogMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedUi(Action action, string lockUiMessage) => throw new NotSupportedException();
            public Task CreateTaskWithContinuation<T>(Func<T> function, Action<Task<T>> continuation) => throw new NotSupportedException();
            public Task<T> StartNewTaskStaApartment<T>(Func<T> function) => throw new NotSupportedException();
            public Task CreateTaskContinuation<T>(Task<T> task, Action<Task<T>> continuation) => throw new NotSupportedException();
            public Task CreateFireAndForget(Action action, Action onDoneAction) => throw new NotSupportedException();
        }

        /// <summary>
        /// The model connectors (T1000, T2000) add only device details to this one.
        /// </summary>
        private sealed class Connector : RalsalorPrinterConnector
        {
            /// <summary>
            /// Each connector drives the bus it is given and uses its own Tasks instance.
            /// </summary>
            public Connector(StandInUsbBus bus) : base(bus, new Tasks(), new PrinterConnectorTaskManagerService())
            {
            }
        }

        private sealed class CommandBuilder : PrinterConnectorCommandBuilderBase
        {
            private readonly PrinterNativeCommandsService _native;

            public CommandBuilder(PrinterNativeCommandsService native) : base(native)
            {
                _native = native;
            }

            /// <summary>
            /// The system information reply is read as 10 bytes.
            /// </summary>
            public override IPrinterConnectorCommand BuildSystemInformationCommand() =>
                new PrinterConnectorCommand { Buffer = _native.SystemInformationCommand.ToArray(), ReadAmount = 10 };
        }

        /// <summary>
        /// The T1000 print command: cuts from the document settings, then ESC I with media and copies.
        /// </summary>
        private sealed class PrintingCommands : PrintingCommandsServiceBase
        {
            private readonly PrinterNativeCommandsService _native;

            public PrintingCommands(PrinterNativeCommandsService native) : base(native)
            {
                _native = native;
            }

            /// <summary>
            /// mediaId and printSettings are not used. The media name, 1 and documentCopies go to
            /// the print command after the half-cut and full-cut commands.
            /// </summary>
            public override IList<byte> PrintCommand(int mediaId, IPrintSettings printSettings, IDocumentSettings documentSettings, int documentCopies) =>
                _native.HalfCutCommand((MarkerSeparator)documentSettings.HalfCutSettings)
                    .Concat(_native.FullCutCommand((FullCut)documentSettings.FullCutSettings))
                    .Concat(_native.PrintCommand("PHZ20024", 1, documentCopies)).ToList();
        }

        private sealed class BundleBuilder : RalsalorPrintBundleBuilder
        {
            /// <summary>
            /// The limit the bundle builder reads; the markers in these tests ask for at most 2
            /// copies.
            /// </summary>
            protected override int MaxMarkerCopies => 100;
        }

        private sealed class PrintingService : TSeriesPrintingServiceBase
        {
            /// <summary>
            /// Passes the print commands, the command builder and the bundle builder; the other
            /// collaborators are null.
            /// </summary>
            public PrintingService(PrinterNativeCommandsService native)
                : base(native, new PrintingCommands(native), null, new CommandBuilder(native), new BundleBuilder(), null, null)
            {
            }
        }

        private sealed class Printer : IDeviceViewModel
        {
            /// <summary>
            /// Device code 25, the same code the plugged-in printer reports.
            /// </summary>
            public int DeviceCode => 25;
            public IDeviceDetails DeviceDetails => null;
            public int DeviceId { get; set; }
            public int UniqId { get; set; }
            public IDeviceViewModel ProcessAddNew(IEnumerable<IDeviceViewModel> existingPrinters) => null;
            public string DataTemplateName => null;
            public void Update(IDeviceDetails deviceDetails) { }
            public void Update(IPrinterStatus printerStatus) { }
            public void UpdateImmediateError(Ralsalor.Core.Events.ImmediateDeviceErrorInformationEventArgs args) { }
            public bool IsOnline => true;
            public string Name => "T1000";
            public string ModelName => "T1000";
            public bool IsPrinting => false;
            public bool IsError => false;
            public bool IsProcessing { get; set; }
            public bool IsRibbonValid => true;
            public string RibbonName => null;
            public int RibbonAmountInPercentages => 100;
            public string ErrorMessage => null;
            public IPrinterConnector Connector => null;
            public DateTime LastResponsive => DateTime.Now;
            public bool IsDefault { get; set; }
        }

        /// <summary>
        /// Static, and shared by all tests and helpers.
        /// </summary>
        private static readonly PrinterNativeCommandsService Native = new PrinterNativeCommandsService(new RalsalorUnicodeSymbolConverter());

        private static (StandInUsbBus, StandInTSeriesPrinter, Connector) PlugInAT1000()
        {
            var bus = new StandInUsbBus();
            // Device code 25, country TW and ROM version 102 are the values the first test reads
            // back from the system information reply.
            var printer = new StandInTSeriesPrinter("10ae", "0024", "SN01", 25, "TW", 102);
            bus.Plug(printer);
            var connector = new Connector(bus);
            // Single throws unless the bus lists exactly one device, so the connector is bound to
            // this printer.
            connector.SetInterfaceName(bus.SearchDevices().Single().DevicePath);
            return (bus, printer, connector);
        }

        [Fact]
        public async Task FindsThePrinterAndReadsItsStatusThroughTheUsbConnector()
        {
            var (bus, printer, connector) = PlugInAT1000();
            var builder = new CommandBuilder(Native);
            Assert.Equal(printer.DevicePath, connector.DevicePath);
            Assert.True(connector.Connect());

            // The replies come back in the order the commands were sent: system information,
            // status, error.
            var replies = await connector.SendAndReadMulti(new[] { builder.BuildSystemInformationCommand(), builder.BuildStatusCommand(), builder.BuildErrorCommand() });
            var system = Native.ParseSystemInformation(replies[0]);
            var status = new RalsalorDeviceStatus(Native.ParseStatusInformation(replies[1]), Native.ParseErrorInformation(replies[2]));
            Assert.Equal((25, "TW", 102), (system.DeviceCode, system.CountryCode, system.RomVersion));
            Assert.False(status.IsPrinting || status.IsError);

            // The printer's error comes back with its message; an unplugged printer fails the exchange.
            printer.Error = (byte)ErrorCode.CoverOpen;
            replies = await connector.SendAndReadMulti(new[] { builder.BuildStatusCommand(), builder.BuildErrorCommand() });
            status = new RalsalorDeviceStatus(Native.ParseStatusInformation(replies[0]), Native.ParseErrorInformation(replies[1]));
            Assert.True(status.IsError);
            Assert.Equal(Ralsalor.Printing.TSeriesDevices.Properties.Resources.ErrorCoverOpen, status.ErrorMessage);
            bus.Unplug(printer);
            // After Unplug the connector can no longer reach the device, and SendAndRead throws
            // ApiException.
            await Assert.ThrowsAsync<ApiException>(() => connector.SendAndRead(Native.StatusInformationCommand.ToArray(), 10));
        }

        [Fact]
        public async Task PrintsTwoMarkersWithCopiesUntilThePrinterReportsDone()
        {
            var (_, printer, connector) = PlugInAT1000();
            var commands = new PrintingCommands(Native);
            var service = new PrintingService(Native);

            // The default two-line template, as the navigator stores it (under the navigator's older
            // settings type names, which the program's mappings read), and two markers: A twice, B once.
            var template = new Serializer(new SerializationMappings()).Deserialize<List<IComponentSettings>>(
                new RalsalorNavigatorConnector(null, null).DefaultDocumentTemplate(3, PrintersCodes.T1000, new Ralsalor.Core.Models.LayoutGridModel(2, 1), false));
            // The template's text boxes. The first one is passed as the line template, and their
            // count as the number of lines.
            var boxes = template.OfType<ITextBoxSettings>().ToList();
            // Marker A asks for two copies and marker B for one.
            var markers = new List<IMarker> { new Marker { NumberOfCopies = 2 }, new Marker { NumberOfCopies = 1 } };
            // With collated sorting, the expected output at the end is the run A, A, B printed
            // twice.
            var settings = new PrintSettings(2, false, new List<IPrintRange> { new PrintRange(0, 2) }, false) { SortingMode = SortingMode.Collated };
            // PrintCommand reads these values to build the cut commands.
            var documentSettings = new DocumentSettings { HalfCutSettings = (int)MarkerSeparator.HalfCut, FullCutSettings = (int)FullCut.AfterEachCopy };

            // One batch, built as the printing service builds it: delete all, template, each bundle's
            // copies and lines closed by a new page, then the print command.
            var batch = Native.DeleteAllCommand.Concat(commands.CreateTemplateCommandsSet(template.OfType<IFrameSettings>().Single(), boxes[0], boxes.Count)).ToList();
            // Each bundle carries a marker and its copy count. Markers are compared by reference,
            // so the first marker's lines are A1 and A2 and the other's are B1 and B2.
            foreach (var bundle in new BundleBuilder().GenerateBundle(markers, settings))
            {
                var text = bundle.Marker == markers[0] ? "A" : "B";
                // NewPageCommand closes each bundle's lines.
                batch.AddRange(commands.CreateLinesDataCommandSet(bundle.Copies, text + "1", text + "2").Concat(Native.NewPageCommand));
            }

            // This PrintCommand ignores media id 3; the 1 is the document copy count.
            batch.AddRange(commands.PrintCommand(3, settings, documentSettings, 1));
            // One command set, so Batches.Count is 1, and BatchNumber starts at -1.
            var status = new RalsalorPrintStepStatus(new PrintCommandResult(new[] { new PrinterCommandsSet(batch) }, 0)) { BatchNumber = -1 };

            // The device manager's print loop: send the step's commands, read the status, move on
            // to the next batch whenever the printer is idle.
            var steps = 0;
            while (!status.Finished && steps++ < 20)
            {
                var replies = await connector.SendAndReadMulti(service.BuildPrintCommands(status, new Printer()));
                // The first reply is read as the status and the second as the error.
                status.Status = new RalsalorDeviceStatus(Native.ParseStatusInformation(replies[0]), Native.ParseErrorInformation(replies[1]));
                // Because of the &&, the batch number moves only while the printer is idle. With
                // one batch it goes -1, 0, 1, then 2, which exceeds the count of 1 and ends the
                // job, so at least three idle steps are needed.
                if (!status.Status.IsPrinting && ++status.BatchNumber > status.Batches.Count)
                {
                    status.Finished = true;
                }
            }

            // steps above 2 follows from the three idle steps the loop needs.
            Assert.True(status.Finished && steps > 2);
            // Only received messages whose second byte is 'D' are compared. There must be exactly
            // one, equal to the whole batch.
            Assert.Equal(new[] { batch.ToArray() }, printer.Received.Where(x => x[1] == (byte)'D'));
            // Each printed entry is the two lines of one copy, in the order A, A, B repeated
            // twice.
            Assert.Equal(new[] { "A", "A", "B", "A", "A", "B" }.Select(x => new[] { x + "1", x + "2" }), printer.Printed);
        }
    }
}
