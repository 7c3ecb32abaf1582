/*
 * Drives the Zebra device manager, the device-details builder and the continuous-media command
 * builder against a printer that StandInZebraPrinter runs on a local port. The constructor builds
 * the printing service, manager and network connector and points the connector at that printer's
 * host and port. Dispose closes the connector before the printer it talks to. The print test
 * assembles one ZPL batch itself and calls DoPrint in a loop, passing each returned status into
 * the next call until the status reports finished.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Ioc;
using Ralsalor.Common.Models;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Api;
using Ralsalor.Printing.ZebraSeriesDevices.Api.Builders;
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;
using Ralsalor.Printing.ZebraSeriesDevices.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaPrintCommandServices;
using Ralsalor.Rendering.Drawing;
using Ralsalor.Tests.P024;
using Xunit;
using ZebraDevice;

namespace Ralsalor.Tests.P045
{
    /// <summary>
    /// The Zebra device manager, printing service and network connector printing to a stand-in
    /// Zebra printer on this machine. The media command services and 022's image converter carry
    /// WPF types (Thickness, BitmapImage) and do not load under Mono, so the label is laid out here
    /// the way PrinterCommandsService.CreateLabelContent lays it out.
    /// </summary>
    public class ZebraPrinterTests : IDisposable
    {
        /// <summary>
        /// The model string and the 12 dots per millimetre come back in the details test as model
        /// name, name and dot density.
        /// </summary>
        private readonly StandInZebraPrinter _printer = new StandInZebraPrinter("ZT410-300dpi", "V75.20.01Z", 12);
        private readonly PrinterNativeCommandsService _native = new PrinterNativeCommandsService();
        private readonly ZebraDeviceManager _manager;
        private readonly ZebraNetworkPrinterConnector _connector;

        public ZebraPrinterTests()
        {
            var tasks = new Tasks();
            var printing = new ZebraSeriesPrintingService(_native, null, null, new ZebraPrinterConnectorCommandBuilder(_native), null, null, new IZebraPrinterCommandBuilder[0]);
            _manager = new ZebraDeviceManager(printing, null, null, null, LogManager.GetLogger(typeof(ZebraPrinterTests)), tasks, null);
            _connector = new ZebraNetworkPrinterConnector(tasks, new PrinterConnectorTaskManagerService());
            // xUnit creates a new class instance per test, so each test gets its own printer,
            // manager and connector.
            _connector.SetConnectionData(_printer.Host, _printer.Port);
        }

        public void Dispose()
        {
            _connector.Dispose();
            _printer.Dispose();
        }

        [Fact]
        public async Task PrintsACompressedGraphicInsideAFormat_UntilTheHostStatusReportsTheBatchDone()
        {
            // 203 dots wide, so each row ends in padding bits: a bar and a diagonal, black on white.
            var drawing = new Bitmap(203, 40);
            using (var graphics = Graphics.FromImage(drawing))
            {
                graphics.Clear(Color.White);
                graphics.FillRectangle(Brushes.Black, 10, 5, 150, 8);
                graphics.DrawLine(Pens.Black, 0, 39, 202, 20);
            }

            // The drawing goes through the rendering container's converter to black and white; the
            // pixel check below compares against this converted label, not the drawing.
            var label = RenderingContainer.Create().Resolve<IBasicImageConverter>().ConvertStandardizedBitmapToBlackAndWhite(drawing, Color.White, RenderingContainer.Resolution);
            // Rows are packed eight pixels to a byte and rounded up: (203 + 7) / 8 = 26 bytes, or
            // 208 bits, which leaves 5 padding bits per row. 40 rows make 1040 bytes.
            var bytesPerRow = (label.Width + 7) / 8;
            // Start of format, the compressed graphic at 24,12 with 1040 total and field bytes and
            // 26 bytes per row, quantity 3, then end of format, joined into one byte array.
            var batch = _native.StartFrame()
                .Concat(_native.ImageCommand(24, 12, label.Height * bytesPerRow, label.Height * bytesPerRow, bytesPerRow, new ZebraImageComposer().CryptImage(label)))
                .Concat(_native.SetPrintQuantity(3)).Concat(_native.EndFrame()).ToArray();
            // Wraps the single batch; each DoPrint call returns the status that the next call
            // receives.
            IPrintStepStatus status = new ThermoPrintStepStatus(new PrintCommandResult(new List<byte[]> { batch })) { BatchNumber = -1, Status = new ZebraPrinterStatus(null) };

            var steps = 0;
            // Twenty rounds bound the loop, so a status that never finishes fails the test instead
            // of hanging it.
            while (!status.Finished && steps++ < 20)
            {
                status = await _manager.DoPrint(_connector, status, null);
            }

            // The job ends only once the status shows the three labels printed.
            Assert.True(status.Finished && status.IsSucceeded);
            // At least five host status queries were answered during the job.
            Assert.True(_printer.StatusQueries >= 5);
            Assert.Empty(_printer.Errors);
            // The graphic data must be a run of letters and digits, the compressed form of the
            // 1040 bytes; any extra or missing command fails the anchored match.
            Assert.Matches("^\\^XA\\^FX\\^FO24,12\\^GFA,1040,1040,26,[0-9a-zA-Z]+\\^FS\\^PQ3\\^XZ$", Assert.Single(_printer.Formats));
            Assert.Equal(3, _printer.Labels.Count);
            var graphic = Assert.Single(_printer.Labels[0].Graphics);
            // The printer decoded the graphic at field origin 24,12, with 40 rows, one per bitmap
            // row.
            Assert.Equal((24, 12, 40), (graphic.X, graphic.Y, graphic.Rows));
            // Every decoded bit, including the five padding bits past x = 202 in each row, must be
            // black exactly where the converted label has a dark pixel, so padding has to decode
            // as white.
            Assert.All(Enumerable.Range(0, 40), y => Assert.All(Enumerable.Range(0, bytesPerRow * 8), x =>
                Assert.Equal(x < 203 && label.GetPixel(x, y).GetBrightness() < 0.5f, graphic.IsBlack(x, y))));
        }

        [Fact]
        public async Task NetworkPrintersAreDescribedFromTheirHostIdentification_UsbPathsAreNot()
        {
            var tasks = new Tasks();
            var native = new PrinterNativeCommandsService();
            // The connector factory returns the test's network connector for the network type and
            // null for any other type.
            var builder = new ZebraDeviceDetailsBuilder(name => name == PrinterConnectorTypes.Network ? _connector : null, native, new Logger(), tasks, new ZebraPrinterConnectorCommandBuilder(native));

            // Asked with the printer's host and port, the builder has to return Zebra details that
            // carry the test's connector.
            var details = Assert.IsType<ZebraDeviceDetails>(await builder.GetDeviceDetails(_printer.Host, _printer.Port, null));

            Assert.Equal((PrintersCodes.Zebra, "ZT410-300dpi", "ZT410-300dpi", 12), (details.DeviceId, details.ModelName, details.Name, details.DotsPerMillimeter));
            Assert.Same(_connector, details.Connector);
            // A USB device path with port −1 is expected to give no details at all.
            Assert.Null(await builder.GetDeviceDetails(@"\\?\usb#vid_0a5f&pid_0166#1#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}", -1, "USB queue"));
        }

        [Theory]
        [InlineData(nameof(StandInZebraPrinter.HeadOpen))]
        [InlineData(nameof(StandInZebraPrinter.PaperOut))]
        [InlineData(nameof(StandInZebraPrinter.RibbonOut))]
        [InlineData(nameof(StandInZebraPrinter.BufferFull))]
        [InlineData(nameof(StandInZebraPrinter.Paused))]
        public async Task TheHostStatusFlagsAreReportedAsErrors(string flag)
        {
            // The printer starts with no flag set, so the first query must report no error.
            Assert.False((await _manager.GetPrinterStatus(_connector)).IsError);

            typeof(StandInZebraPrinter).GetProperty(flag).SetValue(_printer, true);
            var status = await _manager.GetPrinterStatus(_connector);

            var messages = new Dictionary<string, string>
            {
                [nameof(StandInZebraPrinter.HeadOpen)] = Resources.ErrorHeadOpen,
                [nameof(StandInZebraPrinter.PaperOut)] = Resources.ErrorMediaOut,
                [nameof(StandInZebraPrinter.RibbonOut)] = Resources.ErrorRibbonOut,
                [nameof(StandInZebraPrinter.BufferFull)] = Resources.ErrorBufferFull,
                [nameof(StandInZebraPrinter.Paused)] = Resources.ErrorPaused
            };
            // Any flag must clear the printing state as well as raise the error, and the message
            // must be that flag's resource text; PaperOut maps to the media-out text.
            Assert.True(status.IsError && !status.IsPrinting);
            Assert.Equal(messages[flag], status.ErrorMessage);
        }

        [Fact]
        public void ContinuousMedia_TheLabelLengthIsTheMediaHeightInTenthsOfAMillimetre()
        {
            // 50 mm continuous media at 12 dots/mm: a 600 dot long label.
            var commands = new LabelContentCapture();
            // No marker list composers are passed, so the only effect checked is what reaches the
            // captured label content.
            var builder = new ContinuousMediaPrinterCommandBuilder(new Ralsalor.Core.Services.IMarkerListComposer[0], commands, _native);
            var frame = new FrameSettings(new List<decimal> { 100 }, new List<decimal> { 100 }) { Width = 40 };
            // The height is in tenths of a millimetre, so 500 stands for the 50 mm the test name
            // mentions.
            var media = new Media { MediaDimension = new MediaDimension { MediaHeight = 500 } };
            var printSettings = new PrintSettings(1, false, new List<IPrintRange>(), false) { PrinterSettings = new TestPrinterSettings() };

            builder.Initialize(media.MediaDimension);
            builder.AddMarkerCommand(new Marker { NumberOfCopies = 1 }, new List<IMarkerData>(), media,
                new TemplateResult(new byte[0], new List<IComponentSettings> { frame }, null), printSettings, new NavigatorMediaSettings(false, 0));

            Assert.Equal(600, commands.Settings.Height);
        }

        /// <summary>
        /// Captures the settings that CreateLabelContent receives and returns no bytes. The other
        /// two command methods throw, so the test fails if the builder calls them.
        /// </summary>
        private sealed class LabelContentCapture : IPrinterCommandsService
        {
            public IZebraSeriesPrintMediaSettings Settings { get; private set; }
            public byte[] CreateHeaderCommand(IZebraPrintDialogPrinterSettings settings, MediaTracking sensor, bool isDirectThermal, decimal offsetX) => throw new NotSupportedException();
            public byte[] CreateLabelTemplate(decimal markerWidth, decimal length, IZebraPrintDialogPrinterSettings settings, IFrameSettings documentFrame, IMediaType mediaType) => throw new NotSupportedException();

            public byte[] CreateLabelContent(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, IMarkerGridDimension gridDimension, IZebraSeriesPrintMediaSettings settings, IMedia media)
            {
                Settings = settings;
                return new byte[0];
            }
        }

        private sealed class TestPrinterSettings : IPrintDialogPrinterSettings
        {
            public string DataTemplateName => null;
            public bool TearOffWarning => false;
            /// <summary>
            /// Starts as RenderingContainer.Resolution, the same resolution the print test converts
            /// its bitmap with.
            /// </summary>
            public IResolution Resolution { get; set; } = RenderingContainer.Resolution;
        }

        /// <summary>
        /// Discards every message; the details builder takes a logger, but nothing here reads the
        /// log.
        /// </summary>
        private sealed class Logger : ILoggerFacade
        {
            public void Exception(string message, Exception exception) { }
            public void Exception(string message) { }
            public void Warn(string message, Exception exception) { }
            public void Warn(string message) { }
            public void Debug(string message, Exception exception) { }
            public void Debug(string message) { }
            public void Info(string message, Exception exception) { }
            public void Info(string message) { }
        }

        /// <summary>
        /// Supports three methods: work goes to the thread pool through Task.Run, continuations
        /// through ContinueWith, and ready values through Task.FromResult. The rest throw
        /// NotSupportedException, so a test fails if its code path reaches them.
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
