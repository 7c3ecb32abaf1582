/*
 * Drives MkDeviceManager against a StandInMkPrinter, reached either through a StandInUsbBus or
 * through a StandInMkNetworkPrinter on TCP. Each test reads the device details first. It then
 * feeds print steps to DoPrint in a loop, where each call takes the previous step and returns the
 * next, until the step reports Finished. The test compares the bytes the printer received, the
 * commands it logged, the copies and images it printed and the status it reports against what was
 * sent. CreateManager wires the collaborators together, and the nested types supply the wrappers
 * the manager is given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using MkDevice;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Factories;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices;
using Ralsalor.Printing.MkSeriesDevices.Api;
using Ralsalor.Printing.MkSeriesDevices.Api.Builders;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using Ralsalor.Printing.MkSeriesDevices.Responses;
using Ralsalor.Printing.MkSeriesDevices.Services;
using Ralsalor.Printing.Services;
using TSeriesDevice;
using Xunit;

namespace Ralsalor.Tests.P002
{
    /// <summary>
    /// The MK device side as the module joins it (details builder, device manager, printing
    /// service's connector commands, native commands, connectors) with a stand-in MK10 over TCP and
    /// on USB. The media command services (System.Windows.Thickness) and the print dialog settings
    /// (System.Windows.Visibility) do not load under Mono, so the job is laid out here from the
    /// native commands in the order MkSeriesPrintingService and PrinterCommandBuilder send them.
    /// </summary>
    public class MkDeviceTests
    {
        /// <summary>
        /// Static, and shared by both tests and by WithoutStatusQueries.
        /// </summary>
        private static readonly IPrinterNativeCommandsService Native = new PrinterNativeCommandsService(new IMediaCommandService[0]);
        /// <summary>
        /// One instance serves every connector and the details builder within a test.
        /// </summary>
        private readonly Tasks _tasks = new Tasks();

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task PrintsTwoMarkersWithCopies_TheStreamAndImagesArriveAndTheStatusIsReadBack(bool network)
        {
            // The same printer object sits behind both transports, so either path ends in one
            // command log and one received stream.
            var printer = new StandInMkPrinter("MK01");
            var bus = new StandInUsbBus();
            bus.Plug(printer);
            using (var tcp = new StandInMkNetworkPrinter(printer))
            {
                var manager = CreateManager(bus, out var detailsBuilder);
                // Over TCP the details come from the host, port and a queue name. Over USB they
                // come from the device path, with -1 and null in the other two places.
                var details = await (network
                    ? detailsBuilder.GetDeviceDetails(tcp.Host, tcp.Port, "MK queue")
                    : detailsBuilder.GetDeviceDetails(printer.DevicePath, -1, null));
                Assert.Equal((PrintersCodes.Mk10, "MK10 ERASER v2.4.1, PATCH"), (details.DeviceId, details.ModelName));
                Assert.True(manager.IsSupported(details.Connector));

                // Images with ESC bytes in them, which the download doubles.
                var imageA = ContentImage("A1");
                var imageB = ContentImage("B2");
                // Two markers: image A is printed twice and image B once. Each image is loaded
                // into the same image1 slot and followed by a cut and a copy count.
                var job = Native.RemoveAllPngImagesFromPrinterMemoryCommand().Concat(Native.SetMillimetersUnitCommand())
                    .Concat(Native.NewJobCommand()).Concat(Native.PrintSpeedCommand(4, 5, DeviceOptions.None))
                    .Concat(Native.ReplaceMarkerContentCommand("image1", imageA)).Concat(Native.CutCommand(0, false, true, false)).Concat(Native.AmountOfLabelCommand(2))
                    .Concat(Native.ReplaceMarkerContentCommand("image1", imageB)).Concat(Native.CutCommand(0, false, true, false)).Concat(Native.AmountOfLabelCommand(1))
                    .ToArray();
                // The batch size comes from the manager for this connector, so the job may be
                // split into several batches.
                var batches = new PrintBatchListBuilder(manager.GetMaxBufferSize(details.Connector, 0));
                batches.AddCommand(job);
                var commands = batches.Build();
                // Added after Build, so the feed goes out as its own last batch.
                commands.Add(Native.FeedCommand());

                // BatchNumber -1 and an MkPrinterStatus built from null form the starting step.
                IPrintStepStatus status = new ThermoPrintStepStatus(new PrintCommandResult(commands)) { BatchNumber = -1, Status = new MkPrinterStatus(null) };
                // The bytes received so far belong to the details exchange, and the comparison
                // below skips them.
                var firmwareQuery = printer.Received.Count;
                var steps = 0;
                // The cap of 20 calls ends the loop if the job never finishes, and the assertion
                // below then fails.
                while (!status.Finished && steps++ < 20)
                {
                    status = await manager.DoPrint(details.Connector, status, null);
                }

                Assert.True(status.Finished && status.IsSucceeded);
                // The stand-in reports busy after a print, so the job ended only at a later status.
                Assert.True(steps > commands.Count + 1);
                // With the status queries removed, the printer must have received exactly the
                // batches' bytes, in order.
                Assert.Equal(commands.SelectMany(x => x).ToArray(), WithoutStatusQueries(printer.Received.Skip(firmwareQuery).ToList()));
                // The printer's logged commands are compared with every status query (ESC s) left
                // out.
                Assert.Equal(new[] { "v", "0 PNG_IMAGE \u001B!", "m m", "J", "H 4,5", "S INPUTimage1", "C e,1", "A 2", "S INPUTimage1", "C e,1", "A 1", "ESC f" },
                    printer.Commands.Where(x => x != "ESC s").ToArray());
                // The copy counts per print follow the AmountOfLabel values 2 and 1.
                Assert.Equal(new[] { 2, 1 }, printer.Printed.Select(x => x.Copies));
                // Each print used the image sent just before it, byte for byte, even though both
                // images contain ESC bytes.
                Assert.Equal(new[] { imageA, imageB }, printer.Printed.Select(x => x.Images["image1"]));

                // After the job the printer is idle and free of errors. Setting Error makes the
                // next status read report it, with the matching resource message.
                var state = await manager.GetPrinterStatus(details.Connector);
                Assert.False(state.IsPrinting || state.IsError);
                printer.Error = (byte)ErrorType.OutOfPaper;
                state = await manager.GetPrinterStatus(details.Connector);
                Assert.True(state.IsError);
                Assert.Equal(Resources.ErrorOutOfPaper, state.ErrorMessage);
            }
        }

        /// <summary>
        /// A printer that reports an error ends the job, failed, before the next batch goes out.
        /// </summary>
        [Fact]
        public async Task APrinterErrorEndsTheJobFailed()
        {
            var printer = new StandInMkPrinter("MK02") { Error = (byte)ErrorType.PrintheadOpen };
            var bus = new StandInUsbBus();
            bus.Plug(printer);
            var manager = CreateManager(bus, out var detailsBuilder);
            var details = await detailsBuilder.GetDeviceDetails(printer.DevicePath, -1, null);
            // The feed is the second batch, so its absence from the commands shows the job stopped
            // after the first batch.
            var batches = new List<byte[]> { Native.AmountOfLabelCommand(1), Native.FeedCommand() };

            IPrintStepStatus status = new ThermoPrintStepStatus(new PrintCommandResult(batches)) { BatchNumber = -1, Status = new MkPrinterStatus(null) };
            // A single step is enough here: the printer's error ends the job on the first call.
            status = await manager.DoPrint(details.Connector, status, null);

            Assert.True(status.Finished);
            Assert.False(status.IsSucceeded);
            Assert.Equal(Resources.ErrorPrintheadOpen, status.Status.ErrorMessage);
            Assert.DoesNotContain("ESC f", printer.Commands);
        }

        private MkDeviceManager CreateManager(StandInUsbBus bus, out IMkDeviceDetailsBuilder detailsBuilder)
        {
            var connectorCommands = new MkPrinterConnectorCommandBuilder(Native);
            // Chooses the connector by driver name. The USB constant gets a connector on the test
            // bus, and any other driver gets a TCP connector.
            IMkPrinterConnector CreateConnector(string driver) => driver == MkConstants.Driver.Usb
                ? new MkUsbPrinterConnector(bus, _tasks, new PrinterConnectorTaskManagerService())
                : (IMkPrinterConnector)new MkNetworkPrinterConnector(_tasks, new PrinterConnectorTaskManagerService(), new TcpClientWrapperFactory());
            // The details builder creates its connectors through CreateConnector.
            detailsBuilder = new MkDeviceDetailsBuilder(CreateConnector, Native, connectorCommands, _tasks);
            // Only the native and connector command builders are given; the other collaborators
            // are null or empty.
            var printingService = new MkSeriesPrintingService(Native, null, () => null, connectorCommands, null, null, new IPrinterCommandBuilder[0]);
            return new MkDeviceManager(printingService, detailsBuilder, new NoPrintQueues(), bus, LogManager.GetLogger(typeof(MkDeviceTests)), _tasks, new NoDisabledPrinters());
        }

        /// <summary>
        /// The stream less the status queries (ESC s CR LF) the manager sent before each batch.
        /// </summary>
        private static byte[] WithoutStatusQueries(List<byte> received)
        {
            var query = Native.PrinterStatusQuery();
            var result = new List<byte>();
            for (var i = 0; i < received.Count; i++)
            {
                // Example with the four-byte query: for X ESC s CR LF Y, the match at index 1
                // moves i to 4 and the loop increment moves it to 5, so X Y is returned. The
                // length check keeps an incomplete query at the end as ordinary bytes.
                if (i + query.Length <= received.Count && received.Skip(i).Take(query.Length).SequenceEqual(query))
                {
                    i += query.Length - 1;
                    continue;
                }

                result.Add(received[i]);
            }

            return result.ToArray();
        }

        /// <summary>
        /// A marker content image as the content service hands it over: a black and white PNG, with
        /// a speckle that puts ESC bytes into it.
        /// </summary>
        private static byte[] ContentImage(string text)
        {
            // There is no upper bound: seeds are tried one after another until a PNG contains a
            // 0x1B byte.
            for (var seed = 0; ; seed++)
            {
                var random = new Random(text.GetHashCode() + seed);
                using (var bitmap = new Bitmap(64, 27))
                using (var graphics = Graphics.FromImage(bitmap))
                using (var stream = new MemoryStream())
                {
                    graphics.Clear(Color.White);
                    graphics.DrawString(text, SystemFonts.DefaultFont, Brushes.Black, 2, 2);
                    // Forty black pixels at random places make the compressed bytes vary from seed
                    // to seed.
                    for (var i = 0; i < 40; i++)
                    {
                        bitmap.SetPixel(random.Next(64), random.Next(27), Color.Black);
                    }

                    bitmap.Save(stream, ImageFormat.Png);
                    var png = stream.ToArray();
                    if (png.Contains((byte)0x1B))
                    {
                        return png;
                    }
                }
            }
        }

        private sealed class NoPrintQueues : IPrintServerWrapper
        {
            /// <summary>
            /// Lists no print server queues.
            /// </summary>
            public IDictionary<string, string> CreateCabPrintersList() => new Dictionary<string, string>();
        }

        private sealed class NoDisabledPrinters : IDisabledPrintersSettingsManager
        {
            /// <summary>
            /// Saves nothing and reports no printer as disabled.
            /// </summary>
            public void Save(IEnumerable<IPrinterInfo> infos) { }
            public IEnumerable<IPrinterInfo> GetDisabledPrinters() => new IPrinterInfo[0];
        }

        /// <summary>
        /// Only CreateTaskWithReturnValue, the result-returning CreateTaskContinuation and
        /// FromResult do work. Every other member throws NotSupportedException, so any code that
        /// reaches one fails the test.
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
    }
}
