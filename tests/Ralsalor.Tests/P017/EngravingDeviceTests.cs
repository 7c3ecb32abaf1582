using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using EngravingDevice;
using Microsoft.Extensions.Logging.Abstractions;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.EngravingDevices.Api;
using Ralsalor.Printing.EngravingDevices.Factories;
using Ralsalor.Printing.EngravingDevices.Factories.Responses;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Services;
using Ralsalor.Printing.EngravingDevices.ViewModel;
using Ralsalor.Printing.EngravingDevices.Wrappers;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Xunit;

namespace Ralsalor.Tests.P017
{
    public class EngravingDeviceTests
    {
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
        /// The device authority's answer as DeviceAuthorizationService (009) gives it for a DENY.
        /// </summary>
        private sealed class RefusingAuthority : IDeviceAuthorizationService
        {
            public List<string> Requests { get; } = new List<string>();

            public Task<bool> IsAuthorizedAsync(string family, string model, string deviceId, CancellationToken cancellationToken)
            {
                Requests.Add(string.Join("/", family, model, deviceId));
                return Task.FromResult(false);
            }
        }

        private readonly EventAggregator _events = new EventAggregator();
        private readonly Tasks _tasks = new Tasks();
        private readonly RefusingAuthority _authority = new RefusingAuthority();
        private readonly StandInGrblEngraver _engraver = new StandInGrblEngraver("COM7", "1234");
        private readonly FalconNativeCommandService _native = new FalconNativeCommandService(new FalconResponseParser());
        private readonly FalconConnector _connector;
        private readonly FalconPrintingService _printing;
        private readonly FalconDeviceManager _manager;

        public EngravingDeviceTests()
        {
            var responses = new ISerialResponseFactory[]
            {
                new DataResponseFactory(), new DeviceErrorResponseFactory(), new GrblErrorResponseFactory(), new DeviceAlarmResponseFactory(),
                new DoorStateResponseFactory(), new SuccessResponseFactory(), new EmptyResponseFactory(), new SystemMessageResponseFactory(),
                new AdditionalErrorInformationResponseFactory(), new DeviceIdentityResponseFactory()
            };
            var ports = new SerialPortAdapterFactory(port => port == _engraver.PortName ? _engraver : null, NullLogger<SerialPortAdapter>.Instance, responses);
            _connector = new FalconConnector(new PrinterConnectorTaskManagerService(), _tasks, ports, _events);
            _connector.SetConnectionData("COM7");
            var commands = new FalconConnectorCommandBuilder(_native);
            _printing = new FalconPrintingService(new IFalconMarkersPageImageRenderer[] { new FalconMarkersPagePrintoutImageRenderer(null, null, null, null, null) },
                _native, null, null, null, _events, new MovementGenerator(new BitmapToPixelSpanConverter()), commands);
            _manager = new FalconDeviceManager(null, null, _native, null, null, null, _printing, _tasks, null, commands, null, _authority, _events);
        }

        /// <summary>
        /// One sheet's batch as the printing service builds it for a page with nothing to engrave:
        /// unlock, homing, settings, power 60 and speed 10000, then the trailer.
        /// </summary>
        private FalconPrintStepStatus PrintJob()
        {
            var batch = new FalconPrintBatch { PageNumber = 0, BatchNumber = 0 };
            foreach (var command in new[] { _native.AlarmLockKillCommand(), _native.HomingCycleCommand(), _native.SetInitialGrblSettingsCommand(),
                _native.SetPowerLevel(60), _native.SetSpeed(10000), _native.SetPowerLevel(0), _native.SetEndingGrblSettingsCommand() })
            {
                batch.Commands.AddRange(command);
            }

            var result = new FalconPrintCommandResult();
            result.Batches.Add(batch);
            return new FalconPrintStepStatus(result) { BatchNumber = -1 };
        }

        [Fact]
        public void EngravingAPageStopsAtTheRefusingAuthorizationGateBeforeAnyGCodeIsSent()
        {
            var device = new FalconDeviceViewModel(new FalconDeviceDetails(@"USB\VID_1A86&PID_7523\5&1", "1234", "GL", "Falcon (COM7)", _connector));
            var processor = new FalconPrinterProcessor(null, new PrintService(_events, _tasks, new IDeviceManager[] { _manager }), null,
                new FalconPrinterProcessorNotificationService(_events));
            var task = new PrintDocumentTask(new PrintDocumentRequest(new MarkingDocument { DeviceId = PrintersCodes.Falcon }, device, null));
            task.Response.Status = PrintJob();
            var invalidated = new List<int>();
            _events.GetEvent<DeviceInvalidatedEvent>().Subscribe(invalidated.Add, true);
            Assert.True(_connector.Connect());

            Assert.False(processor.ProcessPrint(device, new List<IPrintDocumentTask> { task }, 1000));

            // The job ends failed, the port is closed and the device is dropped; nothing reached it.
            var status = (FalconPrintStepStatus)task.Response.Status;
            Assert.True(task.IsDone && status.Finished && !status.IsSucceeded);
            Assert.Equal(new[] { "GL/GL/1234" }, _authority.Requests);
            Assert.Equal(new[] { device.UniqId }, invalidated);
            Assert.False(_engraver.IsOpen);
            Assert.Empty(_engraver.Lines);

            // Nor can anything be sent later: reconnecting stays prevented.
            var error = Assert.Throws<AggregateException>(() => _connector.SendAndRead(_native.PrinterStatusQuery(), 1).Wait()).InnerException;
            Assert.IsType<ApiException>(error);
            Assert.Equal(0, _engraver.StatusQueries);
        }

        [Fact]
        public async Task StatusAndAPrintBatchGoOverTheSerialLineAndEachLineIsAnsweredOk()
        {
            var status = (FalconDeviceStatus)await _manager.GetPrinterStatus(_connector);
            Assert.False(status.IsPrinting || status.IsError);

            // A print step's exchange below the gate: status query, then the batch, read to its last ok.
            var job = PrintJob();
            job.BatchNumber = 0;
            var batch = job.GetCurrentBatch();
            var replies = await _connector.SendAndReadMulti(_printing.BuildCommands(job));

            Assert.StartsWith("<I,00", Encoding.ASCII.GetString(replies[0]));
            Assert.Equal(batch.ExpectedReadCount, Regex.Matches(Encoding.ASCII.GetString(replies[1]), "^ok", RegexOptions.Multiline).Count);
            Assert.Equal(Encoding.ASCII.GetString(batch.Commands.ToArray()).TrimEnd('\n').Split('\n'), _engraver.Lines);
            Assert.Equal(2, _engraver.StatusQueries);
        }
    }
}
