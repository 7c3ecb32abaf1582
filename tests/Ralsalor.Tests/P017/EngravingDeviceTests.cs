/*
 * Exercises engraving-device discovery and printing against StandInGrblEngraver ports, with an
 * authorization service that refuses unless Allows is set. The constructor wires the serial
 * response factories, a connector on COM7, the native command service, the printing service and
 * the device manager. Windows answers device-search, registry and disabled-printer queries from
 * the engraver list. When refused, a print stops before any G-code is sent, the port closes and
 * the device is invalidated, and discovery reads both engravers' ids and then drops them. When
 * allowed, a two-page job asks for one page change and sends each sheet after an id query. xUnit
 * builds a new instance for each test, so each test gets fresh engravers, events and authority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EngravingDevice;
using Microsoft.Extensions.Logging.Abstractions;
using Prism.Events;
using Ralsalor.CompositePresentation;
using Ralsalor.Core;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.EngravingDevices.Api;
using Ralsalor.Printing.EngravingDevices.Api.Builders;
using Ralsalor.Printing.EngravingDevices.Factories;
using Ralsalor.Printing.EngravingDevices.Factories.Responses;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Services;
using Ralsalor.Printing.EngravingDevices.ViewModel;
using Ralsalor.Printing.EngravingDevices.Wrappers;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Usb;
using Xunit;

namespace Ralsalor.Tests.P017
{
    public class EngravingDeviceTests
    {
        private sealed class Tasks : ITaskFactoryWrapper
        {
            /// <summary>
            /// Only these three members do work, running on the thread pool, continuing a task or
            /// wrapping a ready value; the others throw if the code under test calls them.
            /// </summary>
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
        /// The device authority: DENY, as DeviceAuthorizationService (009) gives the stand-in
        /// authority's answer; a test enters behind the gate by setting Allows.
        /// </summary>
        private sealed class Authority : IDeviceAuthorizationService
        {
            public bool Allows { get; set; }

            public List<string> Requests { get; } = new List<string>();

            /// <summary>
            /// Records each request as family/model/deviceId and answers with the current Allows
            /// value. The lock keeps the list intact when devices are checked in parallel.
            /// </summary>
            public Task<bool> IsAuthorizedAsync(string family, string model, string deviceId, CancellationToken cancellationToken)
            {
                lock (Requests) Requests.Add(string.Join("/", family, model, deviceId));
                return Task.FromResult(Allows);
            }
        }

        /// <summary>
        /// Windows' side of discovery: the USB devices SetupAPI lists (serial = port name here), the
        /// registry's serial-port entries and each device's PortName; no printer is disabled.
        /// </summary>
        private sealed class Windows : IDeviceSearcher, IRegistryReader, IDisabledPrintersSettingsManager
        {
            private readonly StandInGrblEngraver[] _engravers;
            public Windows(StandInGrblEngraver[] engravers) => _engravers = engravers;
            /// <summary>
            /// Builds the device path that GetRegistryDeviceSerialPort maps to and GetRegistryValue
            /// recognises.
            /// </summary>
            private static string PathOf(StandInGrblEngraver e) => @"USB\VID_1A86&PID_7523\" + e.PortName;
            /// <summary>
            /// The device type is ignored, so every search returns one result per engraver.
            /// </summary>
            public IList<DeviceSearchResult> SearchDevices(DeviceTypes deviceType) =>
                _engravers.Select(e => new DeviceSearchResult(@"\\?\usb#vid_1a86&pid_7523#" + e.PortName, 1, "1a86", "7523", e.PortName)).ToList();
            public void RefreshAvailablePrintQueues() { }
            public string GetPrintQueueNameFor(string vendorId, string productId, string serial) => null;
            public string GetEngraverNameFor(string vendorId, string productId, string serial) => null;
            public string MachineGuid => throw new NotSupportedException();
            /// <summary>
            /// Returns an engraver's port name only for the PortName value under that engraver's
            /// Device Parameters key; any other location or name gets defaultValue. Example: the
            /// Enum path built from PathOf for the COM8 engraver, plus \Device Parameters, with
            /// name PortName, gives "COM8".
            /// </summary>
            public string GetRegistryValue(string location, string name, string defaultValue) =>
                _engravers.FirstOrDefault(e => location == @"SYSTEM\CurrentControlSet\Enum\" + PathOf(e) + @"\Device Parameters" && name == "PortName")?.PortName ?? defaultValue;
            public Dictionary<string, string> GetRegistryDeviceContainers() => throw new NotSupportedException();
            public Dictionary<string, string> GetRegistryDeviceClasses() => throw new NotSupportedException();
            /// <summary>
            /// Keys are names such as "Falcon (COM7)"; ToDictionary throws if two engravers share a
            /// port name.
            /// </summary>
            public Dictionary<string, string> GetRegistryDeviceSerialPort() => _engravers.ToDictionary(e => "Falcon (" + e.PortName + ")", PathOf);
            public void Save(IEnumerable<IPrinterInfo> infos) { }
            public IEnumerable<IPrinterInfo> GetDisabledPrinters() => new IPrinterInfo[0];
        }

        private readonly EventAggregator _events = new EventAggregator();
        private readonly Tasks _tasks = new Tasks();
        private readonly Authority _authority = new Authority();
        /// <summary>
        /// Two engravers, on COM7 and COM8, with ids 1234 and 5678; these ids appear in the
        /// authority's requests.
        /// </summary>
        private readonly StandInGrblEngraver[] _engravers = { new StandInGrblEngraver("COM7", "1234"), new StandInGrblEngraver("COM8", "5678") };
        private readonly FalconNativeCommandService _native = new FalconNativeCommandService(new FalconResponseParser());
        private readonly FalconConnector _connector;
        private readonly FalconDeviceManager _manager;

        public EngravingDeviceTests()
        {
            var responses = new ISerialResponseFactory[]
            {
                new DataResponseFactory(), new DeviceErrorResponseFactory(), new GrblErrorResponseFactory(), new DeviceAlarmResponseFactory(),
                new DoorStateResponseFactory(), new SuccessResponseFactory(), new EmptyResponseFactory(), new SystemMessageResponseFactory(),
                new AdditionalErrorInformationResponseFactory(), new DeviceIdentityResponseFactory()
            };
            // Opening a port returns the engraver with that port name; Single throws for an
            // unknown port.
            var ports = new SerialPortAdapterFactory(port => _engravers.Single(e => e.PortName == port), NullLogger<SerialPortAdapter>.Instance, responses);
            // Each call builds a new connector. The details builder receives the factory, while
            // the tests' own connector is built once, just below.
            Func<FalconConnector> connect = () => new FalconConnector(new PrinterConnectorTaskManagerService(), _tasks, ports, _events);
            _connector = connect();
            // The tests' connector targets COM7, the first engraver.
            _connector.SetConnectionData("COM7");
            var commands = new FalconConnectorCommandBuilder(_native);
            var printing = new FalconPrintingService(new IFalconMarkersPageImageRenderer[] { new FalconMarkersPagePrintoutImageRenderer(null, null, null, null, null) },
                _native, null, null, null, _events, new MovementGenerator(new BitmapToPixelSpanConverter()), commands);
            var windows = new Windows(_engravers);
            var details = new FalconDetailsBuilder(connect, new Log4NetLogger(), windows, commands, _tasks, new FalconResponseParser(), _authority, _events);
            _manager = new FalconDeviceManager(windows, details, _native, windows, null, null, printing, _tasks, new Log4NetLogger(), commands, windows, _authority, _events);
        }

        /// <summary>
        /// One batch per sheet as the printing service builds it for a page with nothing to engrave:
        /// unlock, homing, settings, power 60 and speed 10000, then the trailer.
        /// </summary>
        private FalconPrintStepStatus PrintJob(params int[] pages)
        {
            var result = new FalconPrintCommandResult();
            foreach (var page in pages)
            {
                var batch = new FalconPrintBatch { PageNumber = page, BatchNumber = page };
                foreach (var command in new[] { _native.AlarmLockKillCommand(), _native.HomingCycleCommand(), _native.SetInitialGrblSettingsCommand(),
                    _native.SetPowerLevel(60), _native.SetSpeed(10000), _native.SetPowerLevel(0), _native.SetEndingGrblSettingsCommand() })
                {
                    // Commands are appended as bytes in the listed order; the last test splits
                    // these bytes into lines to compare them with what the engraver received.
                    batch.Commands.AddRange(command);
                }

                result.Batches.Add(batch);
            }

            return new FalconPrintStepStatus(result) { BatchNumber = -1 };
        }

        [Fact]
        public void AnEngravedSpanIsSentAsARapidMoveToItsStartAndAnEngraveMoveToItsEnd()
        {
            // The bytes of the two movement commands are concatenated and read as ASCII: a rapid
            // move to (1.5, 2), then an engrave move to x 4.25 on the same y.
            var span = _native.MovementCommand(new RapidMovement(1.5m, 2m)).Concat(_native.MovementCommand(new EngraveMovement(4.25m, 2m)));
            Assert.Equal("G01 X1.5Y2M3 S0 G01 X1.5\nX4.25\n", Encoding.ASCII.GetString(span.ToArray()));
        }

        [Fact]
        public void EngravingAPageStopsAtTheRefusingAuthorizationGateBeforeAnyGCodeIsSent()
        {
            // The device is bound to the COM7 connector with id key 1234.
            var device = new FalconDeviceViewModel(new FalconDeviceDetails(@"USB\VID_1A86&PID_7523\5&1", "1234", "GL", "Falcon (COM7)", _connector));
            var processor = new FalconPrinterProcessor(null, new PrintService(_events, _tasks, new IDeviceManager[] { _manager }), null,
                new FalconPrinterProcessorNotificationService(_events));
            var task = new PrintDocumentTask(new PrintDocumentRequest(new MarkingDocument { DeviceId = PrintersCodes.Falcon }, device, null));
            task.Response.Status = PrintJob(0);
            var invalidated = new List<int>();
            // Both devices are built side by side, so both may publish at once.
            _events.GetEvent<DeviceInvalidatedEvent>().Subscribe(id => { lock (invalidated) invalidated.Add(id); }, true);
            // Connecting first gives the print step an open port, which the asserts below then
            // find closed.
            Assert.True(_connector.Connect());

            Assert.False(processor.ProcessPrint(device, new List<IPrintDocumentTask> { task }, 1000));

            // The job ends failed, the port is closed and the device is dropped; nothing reached it.
            var status = (FalconPrintStepStatus)task.Response.Status;
            Assert.True(task.IsDone && status.Finished && !status.IsSucceeded);
            // Exactly one authorization request was made, for the device's id 1234.
            Assert.Equal(new[] { "GL/GL/1234" }, _authority.Requests);
            Assert.Equal(new[] { device.UniqId }, invalidated);
            Assert.False(_engravers[0].IsOpen);
            Assert.Empty(_engravers[0].Lines);

            // Nor can anything be sent later: reconnecting stays prevented.
            var error = Assert.Throws<AggregateException>(() => _connector.SendAndRead(_native.PrinterStatusQuery(), 1).Wait()).InnerException;
            Assert.IsType<ApiException>(error);
            Assert.Equal(0, _engravers[0].StatusQueries);
        }

        [Fact]
        public async Task TwoEngraversOnTheirPortsAreAskedForTheirIdsAndRefusedAtTheAuthorizationGate()
        {
            var invalidated = new List<int>();
            // Both devices are built side by side, so both may publish at once.
            _events.GetEvent<DeviceInvalidatedEvent>().Subscribe(id => { lock (invalidated) invalidated.Add(id); }, true);

            // Awaits every discovery task; each refused device yields null, so the result is an
            // array of two nulls.
            var found = await Task.WhenAll(_manager.FindDevices().Tasks);

            // Each id read from its "$I" reply reaches the authority; the refusal drops both devices.
            Assert.Equal(new IDeviceDetails[2], found);
            // Sorted, because the two engravers are queried in parallel and may answer in either
            // order.
            Assert.Equal(new[] { "GL/GL/1234", "GL/GL/5678" }, _authority.Requests.OrderBy(x => x));
            // Distinct counts each device once, however often it is invalidated.
            Assert.Equal(2, invalidated.Distinct().Count());
            Assert.All(_engravers, e => Assert.Equal(new[] { "$I" }, e.Lines));
            Assert.All(_engravers, e => Assert.False(e.IsOpen));
        }

        [Fact]
        public async Task ATwoPageJobBehindTheGateWaitsForItsPageChangeAndCompletes()
        {
            // With Allows set, discovery keeps the devices, and the test picks the COM7 device, id
            // 1234.
            _authority.Allows = true;
            var details = (await Task.WhenAll(_manager.FindDevices().Tasks)).Cast<FalconDeviceDetails>().Single(d => d.DeviceIdKey == "1234");
            var device = new FalconDeviceViewModel(details);
            var processor = new FalconPrinterProcessor(null, new PrintService(_events, _tasks, new IDeviceManager[] { _manager }), null,
                new FalconPrinterProcessorNotificationService(_events));
            var task = new PrintDocumentTask(new PrintDocumentRequest(new MarkingDocument { DeviceId = PrintersCodes.Falcon }, device, null));
            var job = PrintJob(0, 1);
            task.Response.Status = job;
            // The operator loads the next sheet as soon as asked.
            var pageChanges = new List<int>();
            // Setting IsDone answers the page-change request at once; the handler records
            // CurrentPageNumber, which the test expects to be 1, exactly once.
            _events.GetEvent<PageChangeRequiredEvent>().Subscribe(a => { pageChanges.Add(a.CurrentPageNumber); a.IsDone = true; }, true);

            // Up to five calls, stopping as soon as the task is done, because one call need not
            // finish a two-page job.
            for (var i = 0; i < 5 && !task.IsDone; i++)
            {
                processor.ProcessPrint(device, new List<IPrintDocumentTask> { task }, 1000);
            }

            var status = (FalconPrintStepStatus)task.Response.Status;
            Assert.True(status.Finished && status.IsSucceeded);
            Assert.Equal(GrblStates.Idle, ((FalconDeviceStatus)status.Status).GrblState);
            Assert.Equal(new[] { 1 }, pageChanges);
            // Discovery reads the id twice; each sheet follows its own id check, one line per command.
            var sheet = Encoding.ASCII.GetString(job.CommandResult.Batches[0].Commands.ToArray()).TrimEnd('\n').Split('\n');
            // Expected order: the id queries from discovery and before sheet 0, then sheet 0, one
            // id query, then sheet 1.
            Assert.Equal(new[] { "$I", "$I", "$I" }.Concat(sheet).Concat(new[] { "$I" }).Concat(sheet), _engravers[0].Lines);
            Assert.Equal(2, _engravers[0].StatusQueries);
        }
    }
}
